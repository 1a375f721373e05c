using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CaptureNET
{
    /// <summary>
    /// P/Invoke bindings for the DocProc cheque-processing driver. Every entry point uses the Cdecl
    /// calling convention and loads from dllString.
    /// </summary>
    class BurroughsAPI
    {
        /// <summary>
        /// Resolved through the normal DLL search path when the first entry point is called, so a
        /// missing file surfaces as DllNotFoundException at that call and not at startup.
        /// </summary>
        public const String dllString = "DocProc.dll";

        /// <summary>
        /// One shared handle for the whole process.
        /// </summary>
        public static DocProcHandle m_dph;

        /// <summary>
        /// Provides this application structural access to the device driver. The driver state should be checked by the application before issuing any commands to the driver  
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class DocProcHandle
        {
            /// <summary>
            /// Because DocProcHandle is a class, the marshaler passes a pointer to a copy of these
            /// fields; every call takes it [In, Out], so what the driver writes there (such as
            /// DeviceState) is copied back. Field order and types must match the native layout
            /// exactly, and Size must hold the size of that layout before the handle is used.
            /// </summary>
            public Int32 Size;                       // The size of this structure. 
            public IntPtr UserHandle;                // A DocProc USER handle that is about to be initialized and loaded with other parameters. 
            /// <summary>
            /// With CharSet.Auto on Windows this is marshaled as a pointer to a Unicode string and
            /// not as an inline buffer.
            /// </summary>
            public string DeviceName;     // Logical name to identify device. 
            public Int32 DeviceTypeId;               // Provides for control of some states based on enumerated device type. 
            public Int32 DeviceState;                // Current device state. 
            public Int32 OpenFlags;                  // Control flags for the current open session. 
            public IntPtr Reserved1;                 // Internal: reserved for future expansion 
        }

        /// <summary>
        /// Structure to accept DocProc device driver event procedure addresses. These are really function pointers that point to the location of the called subroutines. This definition is also a doubly convenient way of viewing the device driver event types. 
        //   Application may setup these procedure addresses using instanitations of a standard sort of delegate. Device driver will call a function, without needing to know its specific name at compile time. 
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DPcbs
        {
            /// <summary>
            /// Must be set to the marshaled size of this struct before DPSetCallBacks. The driver
            /// reads the delegates as function pointers in this exact field order, so members must
            /// not be reordered, added or removed.
            /// </summary>
            public Int32 size;                          //  size of this structure in bytes  

            /// <summary>
            /// The delegates stored here must stay referenced from managed code for as long as the
            /// driver can call them. Otherwise the garbage collector can free them and a later
            /// callback will crash.
            /// </summary>
            public ConnectedEventDel connectedCB;               // when device connected 
            public DisconnectedEventDel disconnectedCB;            // when device disconnected 
            public DocCompleteEventDel docCompleteCB;             // when document processing has completed 
            public DocImageCompleteEventDel docImageCompleteCB;       // when full document images are complete 
            public DocImageSnippetCompleteEventDel docImageSnippetCompleteCB;  // when snippet document image componentss are complete 
            public DocReadCompleteEventDel docReadCompleteCB;         // when codeline reading is complete 
            public ExceptionCompleteEventDel exceptionCompleteCB;        // when an exception is complete 
            public ExceptionInProgressEventDel exceptionInProgressCB;      // called when an exception occurs 
            public FlowStoppedEventDel flowStoppedCB;             // document flow exited the ProcessingPassThrus state due to a stop motor occurance 
            public HopperEmptyEventDel hopperEmptyCB;             // when hopper becomes empty 
            public IdleEventDel idleCB;                      // calling idle function completed 
            public MachineDeadEventDel machineDeadCB;             // indicates device has not completed a transition and is not responsive 
            public PoweredDownEventDel poweredDownCB;             // when device has been powered down 
            public PoweredUpEventDel poweredUpCB;               // when device has been powered up 
            public PoweringUpEventDel poweringUpCB;              // should not need this really 
            public ReadyingEventDel readyingCB;                 // should not need this 
            public ReadyToProcessEventDel readyToProcessCB;          // when device is ready to process 
            public StateExceptionEventDel stateExceptionCB;         // when a state exception occurs 
            public WarningEventDel warningCB;                  // when a warning condition occurs 
        }

        /// <summary>
        /// Every callback takes no arguments. Event details are read back afterwards through the
        /// getDP functions.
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
        /// Closes the session opened with DPOpenHandleEx.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DPCloseHandle([In, Out] DocProcHandle hdl);

        /// <summary>
        /// Returns the native USER handle as an IntPtr. DocProcHandle is filled in separately.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DPOpenHandleEx(Int32 deviceTypeId, string trkBaseWrite,        //  note, this must be built using tab characters, i.e. CR LF not CR LF
            string trkBaseConfig,       //  as with DPOpenHandleEx, this must be decorated with tab characters, i.e. CR LF not CR LF
            Int32 openFlags);           //  use default of DPOPENFLAGS_DEFAULT unless specialy goals are desired 

        /// <summary>
        /// Registers the callbacks, passing the struct by reference so the driver reads the
        /// caller's own copy.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPSetCallBacks([In, Out] DocProcHandle hdl, ref DPcbs DPcbs);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DPPowerUp([In, Out] DocProcHandle hdl);

        //  Static values set ahead of time
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPtSerialNumber0([In, Out] DocProcHandle hdl, StringBuilder str, Int32 strsize);
        /// <summary>
        /// The setDPi setters are meant to be called once ahead of processing, as the group comment
        /// above says.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPiRdrFontLoadPath([In, Out] DocProcHandle hdl, string str);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPiEndFontSetup([In, Out] DocProcHandle hdl, string str);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPiImgCarSetupFilePath([In, Out] DocProcHandle hdl, string str);

        //  Set values each pass (to maintain default parameters.
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DPGoReadyToProcess([In, Out] DocProcHandle hdl);

        /// <summary>
        /// The endorsement setters are meant to be set again on each pass so defaults are kept.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpEndRearLine4([In, Out] DocProcHandle hdl, string str);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPnextEndRearOptions([In, Out] DocProcHandle hdl, Int32 number);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPiOptions([In, Out] DocProcHandle hdl, Int32 number);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPnextEndRearLine4([In, Out] DocProcHandle hdl, string str);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpEndRearLogoNumber([In, Out] DocProcHandle hdl, Int32 number);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpEndRearOptions([In, Out] DocProcHandle hdl, Int32 number);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpEndRearPosition([In, Out] DocProcHandle hdl, Int32 number);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DPGoIdle([In, Out] DocProcHandle hdl);

        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DPPowerDown([In, Out] DocProcHandle hdl);
        /// <summary>
        /// Starts document flow. A stop is reported through flowStoppedCB.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DPFlowStart([In, Out] DocProcHandle hdl, Int32 value);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DPFlowStop([In, Out] DocProcHandle hdl);
        /// <summary>
        /// Read after exceptionInProgressCB to learn which exception occurred.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPepExceptionType([In, Out] DocProcHandle hdl);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPrRdrDocId([In, Out] DocProcHandle hdl);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 getDPrRdr1CodeLine([In, Out] DocProcHandle hdl, StringBuilder str, Int32 strsize);

        /// <summary>
        /// Per-document handling: DPDocAccept, then the stacker pocket, then DPDocProcess.
        /// DPClearTrack is used to clear the track.
        /// </summary>
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPDocAccept([In, Out] DocProcHandle hdl);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 setDPpStkPocket([In, Out] DocProcHandle hdl, Int32 number);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPDocProcess([In, Out] DocProcHandle hdl);
        [DllImport(dllString, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 DPClearTrack([In, Out] DocProcHandle hdl);

        /// <summary>
        /// Image sides come back as a raw address with a separate byte size. The address is only
        /// meaningful while the driver holds that document's image.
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
