/*
 * Connects managed code to a COM object's events through connection points. The constructor stores
 * the object as a connection-point container. Init uses the interface GUID to find the event
 * connection point and starts an empty sink list. Finalize unadvises each listed sink by its
 * cookie and then releases the connection point. Dispose runs that teardown and then suppresses
 * finalization.
 */
namespace ObdeRex {
    using System;
    using System.Runtime;
    using System.Runtime.InteropServices;
    using System.Collections;

    internal sealed partial class _IScriptExtensionEvents_EventProvider : _IScriptExtensionEvents_Event, IDisposable {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds the sink helpers whose cookies Finalize passes to Unadvise; each call to Init
        /// replaces it with a new, empty list.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tempConnectionPoint = null;
            System.Guid IID_IScriptExtensionEvents = new System.Guid(0x0b19d61du, 0xbda9, 0x4951, 0xb4, 0x7e, 0xd4, 0x18, 0x73, 0x77, 0x52, 0xea);
            m_ConnectionPointContainer.FindConnectionPoint(ref IID_IScriptExtensionEvents, out tempConnectionPoint);
            m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tempConnectionPoint));
            m_aEventSinkHelpers = new ArrayList();

        }

        // Disconnects the sinks still advised and releases the connection point, once.
        public void Finalize() {
            if (m_ConnectionPoint == null) {
                return;
            }
            foreach (_IScriptExtensionEvents_SinkHelper sink in m_aEventSinkHelpers) {
                m_ConnectionPoint.Unadvise(sink.m_dwCookie);
            }
            Marshal.ReleaseComObject(m_ConnectionPoint);
            // Clearing the field makes later calls to Finalize or Dispose stop at the null check,
            // so no sink is unadvised twice.
            m_ConnectionPoint = null;
        }

        public _IScriptExtensionEvents_EventProvider(object container) {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));

        }

        public void Dispose() {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
