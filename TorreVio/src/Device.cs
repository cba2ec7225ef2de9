/*
 * Wraps a native device's entities. Each camera becomes an EntityCamera, and the first PTZ entity
 * becomes one EntityPtz that every camera is given as its controlling PTZ. Common fields read
 * through to the native entity on each access, and PTZ moves convert the direction and the native
 * result to the SDK's types.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TorreVio
{
    /// <summary>
    /// A device on an NVR with the wrappers of its entities: its camera and its PTZ head.
    /// </summary>
    internal class Device : IDevice
    {
        private readonly List<IEntity> m_entities = new List<IEntity>();

        public Device(Galrarel.IDevice pNative)
        {
            // This lookup happens before the loop, so the single EntityPtz exists before any
            // camera is wrapped and can be shared by all of them. With no PTZ entity, cameras get
            // null.
            Galrarel.IEntityPtz pPtz = pNative.Entities.OfType<Galrarel.IEntityPtz>().FirstOrDefault();
            EntityPtz ptz = pPtz == null ? null : new EntityPtz(pPtz);
            foreach (Galrarel.IEntity pEntity in pNative.Entities)
            {
                // The camera test comes first, so an entity that is both a camera and the PTZ is
                // wrapped only as a camera. Entities of other kinds, and any PTZ entity after the
                // first, are left out.
                if (pEntity is Galrarel.IEntityCamera pCamera)
                {
                    m_entities.Add(new EntityCamera(pCamera, ptz));
                }
                else if (pEntity == pPtz)
                {
                    m_entities.Add(ptz);
                }
            }
        }

        /// <summary>
        /// Returns a copy, so callers can change the list without touching the device's own.
        /// </summary>
        public List<IEntity> Entities => m_entities.ToList();
    }

    internal abstract class Entity : IEntity
    {
        private readonly Galrarel.IEntity m_pNative;

        protected Entity(Galrarel.IEntity pNative)
        {
            m_pNative = pNative;
        }

        public string DeviceId => m_pNative.DeviceId;
        public string Name => m_pNative.Name;
        public string ReportingNvrUuid => m_pNative.ReportingNvrUuid;
        public string ReportingDataStoreUuid => m_pNative.ReportingDataStoreUuid;
    }

    internal class EntityCamera : Entity, IEntityCamera
    {
        private readonly Galrarel.IEntityCamera m_pNative;
        private readonly EntityPtz m_ptz;

        public EntityCamera(Galrarel.IEntityCamera pNative, EntityPtz ptz)
            : base(pNative)
        {
            m_pNative = pNative;
            m_ptz = ptz;
        }

        public Galrarel.IEntityCamera GetNative() => m_pNative;

        public Size DefaultImageSize => m_pNative.ImageSize;

        /// <summary>
        /// Null when the device has no PTZ entity.
        /// </summary>
        public IEntityPtz GetControllingPtz() => m_ptz;
    }

    internal class EntityPtz : Entity, IEntityPtz
    {
        private readonly Galrarel.IEntityPtz m_pNative;

        public EntityPtz(Galrarel.IEntityPtz pNative)
            : base(pNative)
        {
            m_pNative = pNative;
        }

        public MidalinError MovePanTilt(PanTiltDirection direction, float speed)
        {
            return Helper.ToMidalinError(m_pNative.MovePanTilt(Helper.ToSysPanTiltDirection(direction), speed));
        }

        public MidalinError StopPanTilt()
        {
            return Helper.ToMidalinError(m_pNative.StopPanTilt());
        }

        public MidalinError MoveZoom(bool zoomIn)
        {
            return Helper.ToMidalinError(m_pNative.MoveZoom(zoomIn));
        }

        public MidalinError StopZoom()
        {
            return Helper.ToMidalinError(m_pNative.StopZoom());
        }
    }
}
