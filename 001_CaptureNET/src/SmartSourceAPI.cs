using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace CaptureNET
{
    /// <summary>
    /// Thin P/Invoke layer over the scanner's native document processing library; every entry point
    /// uses the cdecl calling convention, so a wrong convention here would unbalance the stack on
    /// return.
    /// </summary>
    class SmartSourceAPI
    {
        public const string dllString = "DocProc.dll";
        /// <summary>
        /// Shared handle passed to every call below; it is a class, so it marshals by reference and
        /// the native side can fill its fields in place.
        /// </summary>
        public static DocProcHandle m_dph;

        /// <summary>
        /// Field order and types must match the native handle layout exactly, because sequential
        /// layout maps each field by position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class DocProcHandle
        {
            /// <summary>
            /// Size is expected to hold the marshalled size of this layout so the native side can
            /// check it.
            /// </summary>
            public Int32 Size;
            public IntPtr UserHandle;
            public String DeviceName;
            public Int32 DeviceTypeId;
            public Int32 DeviceState;
            public Int32 OpenFlags;
            public IntPtr Reserved1;
        };

        public delegate void ConnectedEventDel();
        public delegate void DisconnectedEventDel();
        public delegate void DocCompleteEventDel();
        public delegate void DocImageCompleteEventDel();
        public delegate void DocImageSnippetCompleteEventDel();
        public delegate void DocReadCompleteEventDel();
        public delegate void ExceptionCompleteEventDel();
        public delegate void ExceptionInProgressEventDel();
        public delegate void FlowStoppedEventDel();
        public delegate void HopperEmptyEventDel();
        public delegate void IdleEventDel();
        public delegate void MachineDeadEventDel();
        public delegate void PoweredDownEventDel();
        public delegate void PoweredUpEventDel();
        public delegate void PoweringUpEventDel();
        public delegate void ReadyingEventDel();
        public delegate void ReadyToProcessEventDel();
        public delegate void StateExceptionEventDel();
        public delegate void WarningEventDel();

        /// <summary>
        /// The native library calls back through these delegates, so the struct instance and each
        /// delegate must stay referenced for as long as the handle is open; a delegate collected by
        /// the garbage collector leaves the native side calling freed memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DPcbs       
        {
            /// <summary>
            /// Holds the struct's own byte size, set before passing it by ref to DPSetCallBacks.
            /// </summary>
            public Int32 size;
            public ConnectedEventDel connectedCB;
            public DisconnectedEventDel disconnectedCB;
            public DocCompleteEventDel docCompleteCB;
            public DocImageCompleteEventDel docImageCompleteCB;
            public DocImageSnippetCompleteEventDel docImageSnippetCompleteCB;
            public DocReadCompleteEventDel docReadCompleteCB;
            public ExceptionCompleteEventDel exceptionCompleteCB;
            public ExceptionInProgressEventDel exceptionInProgressCB;
            public FlowStoppedEventDel flowStoppedCB;
            public HopperEmptyEventDel hopperEmptyCB;
            public IdleEventDel idleCB;
            public MachineDeadEventDel machineDeadCB;
            public PoweredDownEventDel poweredDownCB;
            public PoweredUpEventDel poweredUpCB;
            public PoweringUpEventDel poweringUpCB;
            public ReadyingEventDel readyingCB;
            public ReadyToProcessEventDel readyToProcessCB;
            public StateExceptionEventDel stateExceptionCB;
            public WarningEventDel warningCB;
        }

        /// <summary>
        /// Returns a raw pointer to the native handle rather than a DocProcHandle, so the caller
        /// must marshal it into m_dph before any call that takes the handle.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DPOpenHandleEx(Int32 deviceTypeId, String trkBaseWrite, String trkBaseConfig, Int32 openFlags);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPSetCallBacks(DocProcHandle hdl, ref DPcbs DPcbs);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPPowerUp(DocProcHandle hdl);

        /// <summary>
        /// The caller supplies the buffer and its capacity; strsize should not exceed the
        /// StringBuilder capacity, or the native side may write past it.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPtSerialNumber0(DocProcHandle hdl, StringBuilder str, Int32 strsize);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPiRdrFontLoadPath(DocProcHandle hdl, String str);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPiEndFontSetup(DocProcHandle hdl, String str);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPiImgCarSetupFilePath(DocProcHandle hdl, String str);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPGoReadyToProcess(DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpEndRearLine4(DocProcHandle hdl, String str);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpEndRearLogoNumber(DocProcHandle hdl, Int32 number);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpEndRearOptions(DocProcHandle hdl, Int32 number);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpEndRearPosition(DocProcHandle hdl, Int32 number);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPGoIdle(DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPPowerDown(DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPCloseHandle(DocProcHandle hdl);

        /// <summary>
        /// EntryPoint repeats the method name, so renaming the managed method would not break the
        /// binding.
        /// </summary>
        [DllImport(dllString, EntryPoint = "DPFlowStart", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPFlowStart(DocProcHandle hdl, Int32 value);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPFlowStop(DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPepExceptionType(DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPrRdrDocId(DocProcHandle hdl);

        /// <summary>
        /// Fills the caller's buffer with the code line read from the current document, up to
        /// strsize characters.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPrRdr1CodeLine(DocProcHandle hdl, StringBuilder str, Int32 strsize);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPDocAccept(DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpStkPocket(DocProcHandle hdl, Int32 number);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPDocProcess(DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPClearTrack(DocProcHandle hdl);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimgDocId(DocProcHandle hdl);
        /// <summary>
        /// Image pointers come back as Int32, so they only fit a 32-bit process; a 64-bit build
        /// would truncate the address.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg1FrontPtr(DocProcHandle hdl);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg1RearPtr(DocProcHandle hdl);

        /// <summary>
        /// The size getters pair with the pointer getters above and give the byte count to copy
        /// from the matching image pointer.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg1FrontSize(DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg1RearSize(DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg2FrontPtr(DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg2RearPtr(DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg2FrontSize(DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg2RearSize(DocProcHandle hdl);
    }
}
