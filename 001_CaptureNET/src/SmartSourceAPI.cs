/*
 * Declares the managed side of a native library named by dllString: a shared handle class, a set
 * of callback delegates grouped into one struct, and cdecl P/Invoke entry points. DPOpenHandleEx
 * returns a raw IntPtr and takes no handle. Every other import takes a DocProcHandle marshaled
 * [In, Out], so callers pass the static m_dph to each and read back what the native side writes
 * into it. Getters return Int32 or fill a caller-sized StringBuilder, setters take a string or an
 * Int32, and the rest act on the handle alone.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace CaptureNET
{
    class SmartSourceAPI
    {
        /// <summary>
        /// Every DllImport below binds to this file name, so renaming or moving the library means
        /// changing only this constant; the DLL is located and loaded through the normal native
        /// search when the first import is called.
        /// </summary>
        public const string dllString = "DocProc.dll";
        /// <summary>
        /// Shared handle passed to every call below; it is a class, so it marshals as a pointer to a
        /// copy, and each call takes it [In, Out] so the fields the native side fills are copied back.
        /// </summary>
        public static DocProcHandle m_dph;

        /// <summary>
        /// Sequential layout keeps the fields in declaration order, which must match the native
        /// structure exactly; inserting, removing or reordering a field shifts every later offset.
        /// CharSet.Auto marshals DeviceName as a wide string on Windows, and the two IntPtr fields
        /// make the marshaled size differ between 32- and 64-bit processes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class DocProcHandle
        {
            public Int32 Size;
            public IntPtr UserHandle;
            public String DeviceName;
            public Int32 DeviceTypeId;
            public Int32 DeviceState;
            public Int32 OpenFlags;
            public IntPtr Reserved1;
        };

        /// <summary>
        /// Each callback takes no arguments and returns nothing, so a handler learns only which
        /// delegate fired; any further detail has to come from other calls, such as the getters
        /// below made with m_dph.
        /// </summary>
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
        /// Passed by ref to DPSetCallBacks, so the native side receives a pointer to this layout.
        /// Field order must match the native table, each delegate is marshaled as a function
        /// pointer, and a null field is marshaled as a null pointer. The delegates must stay
        /// referenced from managed code for as long as the native side may call them, because only
        /// the pointer crosses the boundary.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DPcbs       
        {
            /// <summary>
            /// Leads the struct as an Int32, ahead of the nineteen callback fields.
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
        /// This is the only import that returns an IntPtr. Its string arguments, like those of the
        /// setters below, use DllImport's default ANSI marshaling.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DPOpenHandleEx(Int32 deviceTypeId, String trkBaseWrite, String trkBaseConfig, Int32 openFlags);

        /// <summary>
        /// Returns an Int32 status, which callers can compare with the DPERROR_ constants in
        /// SsmLibDocProcH.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPSetCallBacks([In, Out] DocProcHandle hdl, ref DPcbs DPcbs);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPPowerUp([In, Out] DocProcHandle hdl);

        /// <summary>
        /// The StringBuilder is marshaled as a native character buffer of its capacity and copied
        /// back after the call. Pass that same capacity as strsize, e.g. new StringBuilder(64) with
        /// 64, so the size the native side is told matches the buffer.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPtSerialNumber0([In, Out] DocProcHandle hdl, StringBuilder str, Int32 strsize);

        /// <summary>
        /// Setters of this shape pass the handle plus one string, or further below one Int32, and
        /// return an Int32 status.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPiRdrFontLoadPath([In, Out] DocProcHandle hdl, String str);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPiEndFontSetup([In, Out] DocProcHandle hdl, String str);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPiImgCarSetupFilePath([In, Out] DocProcHandle hdl, String str);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPGoReadyToProcess([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpEndRearLine4([In, Out] DocProcHandle hdl, String str);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpEndRearLogoNumber([In, Out] DocProcHandle hdl, Int32 number);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpEndRearOptions([In, Out] DocProcHandle hdl, Int32 number);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpEndRearPosition([In, Out] DocProcHandle hdl, Int32 number);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPGoIdle([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPPowerDown([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPCloseHandle([In, Out] DocProcHandle hdl);

        /// <summary>
        /// EntryPoint repeats the method name, so it binds the same export that the default lookup
        /// would; value is passed through as a plain Int32.
        /// </summary>
        [DllImport(dllString, EntryPoint = "DPFlowStart", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPFlowStart([In, Out] DocProcHandle hdl, Int32 value);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPFlowStop([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPepExceptionType([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPrRdrDocId([In, Out] DocProcHandle hdl);

        /// <summary>
        /// Follows the same buffer contract as getDPtSerialNumber0: size the StringBuilder first,
        /// then pass its capacity as strsize.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPrRdr1CodeLine([In, Out] DocProcHandle hdl, StringBuilder str, Int32 strsize);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPDocAccept([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpStkPocket([In, Out] DocProcHandle hdl, Int32 number);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPDocProcess([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPClearTrack([In, Out] DocProcHandle hdl);
        /// <summary>
        /// Image getters come in groups for image sets 1 and 2, with a Ptr and a Size for each of
        /// Front and Rear, and each returns an Int32.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimgDocId([In, Out] DocProcHandle hdl);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg1FrontPtr([In, Out] DocProcHandle hdl);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg1RearPtr([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg1FrontSize([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg1RearSize([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg2FrontPtr([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg2RearPtr([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg2FrontSize([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPimg2RearSize([In, Out] DocProcHandle hdl);
    }
}
