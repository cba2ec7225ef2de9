/*
 * Wraps a native email-message object held in a NativeOwner and releases it through the standard
 * Dispose pattern.
 */
using System;
using Owl;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace TorreVio {
	internal class EmailMessage : IEmailMessage, IDisposable {
		readonly NativeOwner<Galrarel.IEmailMessage> m_pNativeEmailMessage;

		void OnDispose () {
		}

		void OnFinalize () {
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)]bool disposing) {
			if (disposing) {
				try {
					OnDispose ();
				} finally {
					// This sits in finally, so the native object is still released if OnDispose
					// throws.
					m_pNativeEmailMessage.Dispose ();
				}
			} else {
				OnFinalize ();
			}
		}

		public void Dispose () {
			Dispose (true);
			// Explicit cleanup is already done, so the runtime is told no finalization is needed.
			GC.SuppressFinalize (this);
		}
	}
}
