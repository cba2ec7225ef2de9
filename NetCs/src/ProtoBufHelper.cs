using System;
using System.IO;

using EagleClr;
using ProtoBuf;

namespace NetCs
{
	/// <summary>
	/// Helper class for protobuf related operations.
	/// </summary>
	public static class ProtoBufHelper
	{
		private static Logger ms_logger = new Logger("GuiClrCs.ProtoBufHelper");

		/// <summary>
		/// Deserialize from a stream into an object.
		/// </summary>
		public static T Deserialize<T>(Stream stream, Logger logger = null)
		{
			// A null stream yields the default value without logging, so callers cannot tell it
			// apart from a failed read.
			if (stream == null)
			{
				return default(T);
			}

			try
			{
				return Serializer.Deserialize<T>(stream);
			}
			catch (Exception exception)
			{
				// Any exception is logged and swallowed; callers get default(T) instead of an
				// exception.
				if (logger == null)
				{
					logger = ms_logger;
				}
				logger.Error("Failed to Deserialize. Reason: " + exception.Message);

				return default(T);
			}
		}

		/// <summary>
		/// Serialize an object into a stream.
		/// </summary>
		public static void Serialize<T>(Stream stream, T instance, Logger logger = null)
		{
			// A null value writes nothing to the stream and logs nothing.
			if (instance == null)
			{
				return;
			}

			try
			{
				Serializer.Serialize<T>(stream, instance);
			}
			catch (Exception exception)
			{
				if (logger == null)
				{
					logger = ms_logger;
				}
				logger.Error("Failed to serialize. Reason: " + exception.Message);
			}
		}
	} // class ProtoBufHelper
} // namespace NetCs
