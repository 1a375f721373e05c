/*
 * Drives a Canon CR check scanner through the Csd API and reports each outcome as a WscEvents
 * event. Initialize probes the device, picks the model from its info string and pushes image,
 * MICR, endorsement, pocket and double-feed settings. StartScan then runs FeedLoop on its own
 * thread, which polls for paper, starts a scan and reads up to four images plus MICR data per
 * item. While that thread runs, StopScan and Shutdown only set flags; FeedLoop answers them when
 * it leaves its loops and calls Shutdown again once feeding has ended. Errors go through
 * HandlePendingError, which maps the code, raises an error event and, while feeding, retries one
 * parameter write.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using ScanCRNet;
using ScanCRNet.Base;
using CaptureNET.SorterParams;

namespace CaptureNET.SorterPages
{
	/// <summary>
	/// Sorter page that drives Canon CR series check scanners.
	/// </summary>
	internal class CanonSorterPage : BaseSorterPage
	{
		//member variables
		private string errorString;
		
		/// <summary>
		/// Kept from Initialize and read by InitializeParameters, SetEndorsementText and FeedLoop.
		/// InitializeParameters also writes the detected scanner type into it, so every later
		/// reader sees the type chosen there.
		/// </summary>
		private InitReqMessage initMsg;
	
		private bool isInitializing;
		/// <summary>
		/// True from just before the feed thread starts until FeedLoop ends. StopScan and Shutdown
		/// use it to decide whether to answer at once or leave the answer to FeedLoop, and
		/// HandlePendingError only sends its extra parameter write while it is set.
		/// </summary>
		private bool isFeeding;
		private bool isShuttingDown;
		/// <summary>
		/// Set by Shutdown when it arrives mid-feed; it tells FeedLoop to skip its StopScanEvent
		/// and to call Shutdown once feeding has ended.
		/// </summary>
		private bool sdWhileFeeding;
		/// <summary>
		/// itemNumber counts items, whether captured or lost to a feed error, and docNumber grows
		/// by the sequence increment per item. StartScan does not reset either, so numbering
		/// continues across scan sessions.
		/// </summary>
		private int  itemNumber;
		private int  docNumber;
		/// <summary>
		/// Written by StopScan on the caller's thread and polled by FeedLoop on its own thread,
		/// both at the top of the outer loop and on each pass of the inner loop.
		/// </summary>
		private bool stopScanCalled;
		private Thread feedLoopThread;
		/// <summary>
		/// pocketCount is 2 for scanner types 3 and 4 and 1 otherwise. pocketNum is the destination
		/// SetCsdPocket hands to the driver, and pocketFullFlag marks that no pocket is left, which
		/// makes FeedLoop stop. StartScan resets the last two.
		/// </summary>
		private int pocketCount;
		private int pocketNum;
		private bool pocketFullFlag;
		/**
		 * Scanner Info
		 */
		public string makeString { get; set; }
		/// <summary>
		/// These hold "N/A" until InitializeParameters fills them from the driver and the OS;
		/// GetScanInfo reports whatever they hold without querying the device.
		/// </summary>
		public string modelString { get; set; }
		public string snString { get; set; }
		public string apiVerString { get; set; }
		public string releaseString { get; set; }
		public string osVerString { get; set; }

		/// <summary>
		/// The field is static, so each new page replaces it with a delegate bound to itself.
		/// Holding it here keeps the delegate reachable while the driver holds it as the callback
		/// passed with parameter 269.
		/// </summary>
		private static LPFNSCANCALLBACK SetCsdPocketDelegate;

		public CanonSorterPage()
		{
			InitializeComponent();
            Text = "Canon Sorter Page";

            //initialize member variables;
            errorString = "";
			isInitializing = false;
			isFeeding = false;
			isShuttingDown = false;
			sdWhileFeeding = false;
			itemNumber = 0;
			docNumber = 0;
			stopScanCalled = false;
			feedLoopThread = null;
			pocketCount = 1;
			pocketNum = 1;
			pocketFullFlag = false;
			SetCsdPocketDelegate = new LPFNSCANCALLBACK(SetCsdPocket);

			//scanner info
			makeString = "N/A";
			modelString = "N/A";
			snString = "N/A";
			apiVerString = "N/A";
			releaseString = "N/A";
			osVerString = "N/A";
		}

		#region Implemented BaseSorterPage Interface

		/// <summary>
		/// Reports its outcome only through InitEvent. A probe failure returns without calling
		/// Terminate, while a parameter failure calls Csd.Terminate first, because the device has
		/// been probed by then. isInitializing is cleared on every path before the event is raised.
		/// </summary>
		public override void Initialize(InitReqMessage msg)
		{
			int nResult = 0;

			try
			{
				WscEvents.WriteLog(this, LogCategory.InitSequence, "Initializing Canon API...");
				
				isInitializing = true;
				initMsg = msg;

				SetConfigDir();
				//probe for CaptureOnTouch hardware
				WscEvents.WriteLog(this, LogCategory.InitSequence, "Calling CsdProbe()");

				nResult = Csd.ProbeEx();
				if (nResult != 0)
				{
					HandlePendingError(nResult, "Error at Csd.ProbeEx().");
					isInitializing = false;
					WscEvents.InitEvent(this, false, "Error at Csd.ProbeEx().");
					return;
				}

				//initialize params
				nResult = InitializeParameters();
				// InitializeParameters has already raised its own error event for the failing
				// step, so only a log line and the InitEvent are added here.
				if (nResult != 0)
				{
					//attempt to de-initialize hardware if init parameters failed.
					WscEvents.WriteLog(this, LogCategory.InitSequence, "Initialize parameters failed.  Calling CsdTerminate().");
					nResult = Csd.Terminate();
					if (nResult != 0)
					{
						WscEvents.WriteLog(this, LogCategory.InitSequence, "CsdTerminate() failed: nResult=" + nResult);
					}
					
					isInitializing = false;
					WscEvents.InitEvent(this, false, "Error at InitializeParameters().");
					return;
				}
				else
				{
					WscEvents.WriteLog(this, LogCategory.InitSequence,"Initialize parameters succeeded");
				}

				isInitializing = false;
				WscEvents.InitEvent(this, true, "Canon API Initialized.");
			}
			catch(Exception e)
			{
				// -200 maps to ET_GEN_INITIALIZE in ConvertErrorCode, so the error event carries
				// the message passed here.
				HandlePendingError(-200, "Exception at Initialize(): " + e.Message);
				isInitializing = false;
				WscEvents.InitEvent(this, false, "Exception at Initialize(): " + e.Message);
			}
		}

		public override void GetScanInfo()
		{
			try
			{
				WscEvents.ScanInfoEvent(this, true, "Scanner Info retrieved successfully.", this.makeString, this.modelString, this.snString, this.apiVerString, this.releaseString, this.osVerString);
			}
			catch(Exception e)
			{
				HandlePendingError(-201, "Failed to retrieve scanner info: " + e.Message);
				WscEvents.ScanInfoEvent(this, false, "Failed to retrieve scanner info: " + e.Message, "N/A","N/A","N/A","N/A","N/A","N/A");
			}
		}

		/// <summary>
		/// isFeeding is set before Start, so a StopScan or Shutdown that arrives during the
		/// thread's opening sleep is routed to FeedLoop rather than answered at once. The
		/// StartScanEvent only reports that the thread was launched, not that paper was fed.
		/// </summary>
		public override void StartScan()
		{
			//spin-off a thread to run the feed loop
			try
			{
				ThreadStart feedThreadStart = new ThreadStart(this.FeedLoop);
				feedLoopThread = new Thread(feedThreadStart);
				feedLoopThread.Name = "CanonFeedLoop";

				// Each session starts on pocket 1 with no full pocket, undoing whatever
				// SetCsdPocket set in the previous session.
				pocketNum = 1;
				pocketFullFlag = false;

				isFeeding = true;
				feedLoopThread.Start();
				WscEvents.StartScanEvent(this, true, "Start Scan routine completed successfully.");
			}
			catch (Exception e)
			{
				HandlePendingError(-202, "Start Scan routine failed: " + e.Message);
				isFeeding = false;
				WscEvents.StartScanEvent(this, false, "Start Scan routine failed: " + e.Message);
			}
		}

		/// <summary>
		/// While feeding, this only raises the flag, and FeedLoop raises the StopScanEvent when it
		/// reaches a stop point. Callers must therefore wait for that event rather than for this
		/// method to return.
		/// </summary>
		public override void StopScan()
		{
			try
			{
				//set the stop scan flag
				if(isFeeding)
				{
					WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while feeding. resetting 'stopScanCalled' and allowing FeedLoop to terminate.");
					stopScanCalled = true;
					//feed loop will watch for this and stop the feed when needed
				}
				else
				{
					WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "Stop called while NOT feeding. Returning StopScanComplete message.");
					// Clearing here means no earlier request is left pending for the next feed.
					stopScanCalled = false;
					WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
				}
			}
			catch(Exception e)
			{
				HandlePendingError(-203, "Exception at StopScan(): " + e.Message);
				WscEvents.StopScanEvent(this, false, "Exception at StopScan(): " + e.Message);
			}
		
		}

		/// <summary>
		/// During a feed this runs twice. The first call comes from the caller: it sets
		/// sdWhileFeeding and requests a stop. The second comes from FeedLoop after it has cleared
		/// isFeeding; that call takes the Terminate branch and raises the ShutdownEvent.
		/// </summary>
		public override void Shutdown()
		{
			try
			{
				isShuttingDown = true;
				//Check to see if we are feeding before allowing the shutdown routine to progress.
				if(isFeeding)
				{
					WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Detected shutdown call during feeding.  Stopping feed before returning to shutdown procedure.");
					sdWhileFeeding = true;
					StopScan();
				}
				else
				{
					WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "Received shutdown call.  Calling CsdTerminate.");
					int nResult = Csd.Terminate();
					WscEvents.WriteLog(this, LogCategory.ShutdownSequence, "CsdTerminate returned.  result=" + nResult);
					if(nResult != 0)
					{
						HandlePendingError(nResult, "Failed to shutdown scanner: Csd.Terminate() result=" + nResult);
						isShuttingDown = false;
						WscEvents.ShutdownEvent(this, false, "Failed to shutdown scanner: Csd.Terminate() result=" + nResult);
					}
					else
					{
						isShuttingDown = false;
						WscEvents.ShutdownEvent(this, true, "Shutdown routine completed successfully.");
					}
				}
			}
			catch(Exception e)
			{
				HandlePendingError(-204, "Failed to shutdown scanner: " + e.Message);
				this.sdWhileFeeding = false;
				this.isShuttingDown = false;
				WscEvents.ShutdownEvent(this, false, "Failed to shutdown scanner: " + e.Message);
			}
		}

		#endregion

		#region Private Internals

		private void SetConfigDir()
		{
			//no config dir here.  Just need for the Sequential API.
		}

		/// <summary>
		/// Returns 0 on success, the driver result of the first failing ParSet, 27 for an
		/// unrecognized model, or -1 on an exception; each failure path raises its error event
		/// first. Settings are sent in a fixed order and stop at the first failure, so later ones
		/// keep whatever the driver held before.
		/// </summary>
		private int InitializeParameters()
		{
			string tempString;
			try
			{
				int nResult = 0;

				WscEvents.WriteLog(this, LogCategory.InitSequence, "Getting scanner information.");
				StringBuilder buf = new StringBuilder(255);
				nResult = Csd.GetScannerInfo(buf);
				tempString = buf.ToString();

				// The order of these tests matters because one model number can contain another. A
				// string containing "150" also contains "50", so testing "50" first would pick
				// type 5 instead of 11; in the same way, "180" must be tested before "80".
				if(tempString.IndexOf("190") > -1)
				{
					initMsg.m_scannerType = 3;
					modelString = "CR-135/CR-190";
				}
				else if(tempString.IndexOf("180") > -1)
				{
					initMsg.m_scannerType = 4;
					modelString = "CR-180";
				}
				else if(tempString.IndexOf("150") > -1)
				{
					initMsg.m_scannerType = 11;
					modelString = "CR-120/CR-150";
				}
				else if(tempString.IndexOf("135") > -1)
				{
					initMsg.m_scannerType = 3;
					modelString = "CR-135/CR-190";
				}
				else if(tempString.IndexOf("120") > -1)
				{
					initMsg.m_scannerType = 11;
					modelString = "CR-120/CR-150";
				}
				else if(tempString.IndexOf("80") > -1)
				{
					initMsg.m_scannerType = 5;
					modelString = "CR-50/CR-80/CR-L1";
				}
				else if(tempString.IndexOf("55") > -1)
				{
					initMsg.m_scannerType = 9;
					modelString = "CR-25/CR-55";
				}
				else if(tempString.IndexOf("50") > -1)
				{
					initMsg.m_scannerType = 5;
					modelString = "CR-50/CR-80/CR-L1";
				}
				else if(tempString.IndexOf("25") > -1)
				{
					initMsg.m_scannerType = 9;
					modelString = "CR-25/CR-55";
				}
				else
				{
					HandlePendingError(-200, tempString + " is not supported.");
					// 27 is returned without any Csd call; Initialize then terminates the device
					// and reports failure.
					return 27;
				}

				makeString = "Canon";

				//serial no
				StringBuilder sb = new StringBuilder(255);
				// The results of these reads are not checked, and snString is used again below for
				// the double-feed decision.
				Csd.ParGet(290, sb);
				snString = sb.ToString();
				//api version
				StringBuilder sb1 = new StringBuilder(255);
				Csd.ParGet(386, sb1);
				apiVerString = sb1.ToString();
				//release version
				StringBuilder sb2 = new StringBuilder(255);
				StringBuilder sb3 = new StringBuilder(255);
				// GetDriverInfo fills two buffers, and only the second is kept, as the release
				// string.
				Csd.GetDriverInfo(sb2, sb3);
				releaseString = sb3.ToString();
				//os version
				osVerString = System.Environment.OSVersion.ToString();

				WscEvents.WriteLog(this, LogCategory.InitSequence, "Initializing parameters.");
				//MAXDOCUMENT
				nResult = Csd.ParSet(172, 0);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'MAXDOCUMENT' param.");
					return nResult;
				}

				//FEEDER
				nResult = Csd.ParSet(3, 1);
				if (nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_FEEDER' param.");
					return nResult;
				}
				//WINDOWCOUNT FRONT
				nResult = Csd.ParSet(184, 2);
				if (nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_WINDOWCOUNT_FRONT' param.");
					return nResult;
				}
				//WINDOWCOUNT BACK
				nResult = Csd.ParSet(185, 2);
				if (nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_WINDOWCOUNT_BACK' param.");
					return nResult;
				}
				//MODE
				int defaultColorMode;
				// Types 4 and 9 use mode value 11 and every other type uses 16. This value goes to
				// front and back window 1, while windows 2 and -2 always get 3.
				switch(initMsg.m_scannerType)
				{
					case 3://CR-135/CR-190
						defaultColorMode = 16;
						break;
					case 4://CR-180
						defaultColorMode = 11;
						break;
					case 5://CR-50/CR-80/CR-L1
						defaultColorMode = 16;
						break;
					case 9://CR-25/CR-55
						defaultColorMode = 11;
						break;
					case 11://CR-120/CR-150
						defaultColorMode = 16;
						break;
					default:
						defaultColorMode = 16;
						break;
				}

				//set params for front window1
				nResult = Csd.ParSet(183, 1);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_WINDOW[1]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(22, defaultColorMode);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_MODE[1]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(6, 200);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_XRESOLUTION[1]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(7, 200);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_YRESOLUTION[1]' param.");
					return nResult;
				}
				//set params for the back window1
				nResult = Csd.ParSet(183, -1);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_WINDOW[-1]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(22, defaultColorMode);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_MODE[-1]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(6, 200);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_XRESOLUTION[-1]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(7, 200);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_YRESOLUTION[-1]' param.");
					return nResult;
				}
				//set params for the front grayscale image
				nResult = Csd.ParSet(183, 2);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_WINDOW[2]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(22, 3);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_MODE[2]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(6, 200);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_XRESOLUTION[2]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(7, 200);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_YRESOLUTION[2]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(5, 128);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_BRIGHTNESS[2]' param.");
					return nResult;
				}
				//set params for the back grayscale image
				nResult = Csd.ParSet(183, -2);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_WINDOW[-2]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(22, 3);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_MODE[-2]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(6, 200);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_XRESOLUTION[-2]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(7, 200);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_YRESOLUTION[-2]' param.");
					return nResult;
				}
				nResult = Csd.ParSet(5, 128);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_BRIGHTNESS[-2]' param.");
					return nResult;
				}
				
				//set the window back to default
				nResult = Csd.ParSet(183, 0);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_WINDOW[0]' param.");
					return nResult;
				}

				//deskew
				nResult = Csd.ParSet(257, 2);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_DESKEW' param.");
					return nResult;
				}
				//get the page size
				nResult = Csd.ParSet(12, 1);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_AUTOSIZE' param.");
					return nResult;
				}
				//check for MICR
				nResult = Csd.ParSet(131, 1);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_MICR' param.");
					return nResult;
				}
				//keep spaces in the MICR data
				nResult = Csd.ParSet(236, 0);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_MICR_REMOVE_SPACE' param.");
					return nResult;
				}
				//feeding option
				nResult = Csd.ParSet(14, 0);
				if(nResult != 0)
				{
					HandlePendingError(-200, "Could not set 'CSDP_FEEDINGOPTION' param.");
					return nResult;
				}

				// Only types 3 and 4 get parameter 325: value 2 for type 3 and 1 for type 4.
				if(initMsg.m_scannerType == 3 || initMsg.m_scannerType == 4)
				{
					//check impact dynamic for supported scanners
					if (initMsg.m_scannerType == 3)
					{
						nResult = Csd.ParSet(325, 2);
						if (nResult != 0)
						{
							HandlePendingError(-200, "Could not set 'CSDP_IMPDYNAMIC[ENABLE]' param.");
							return nResult;
						}
					}
					else
					{
						nResult = Csd.ParSet(325, 1);
						if (nResult != 0)
						{
							HandlePendingError(-200, "Could not set 'CSDP_IMPDYNAMIC[WORKAROUND]' param.");
							return nResult;
						}
					}
				}

				// Blank or whitespace-only endorsement text turns parameter 60 off. Otherwise it
				// is turned on and SetEndorsementText sends the text for the next item, numbered
				// from the current itemNumber.
				if(initMsg.m_endorsementText.Trim().Length == 0)
				{
					nResult = Csd.ParSet(60, 0);
					if(nResult != 0)
					{
						HandlePendingError(nResult, "Could not set 'CSDP_IMPRINTER' param.");
						return nResult;
					}
				}
				else
				{
					nResult = Csd.ParSet(60, 1);
					if(nResult != 0)
					{
						HandlePendingError(nResult, "Could not set 'CSDP_IMPRINTER' param.");
						return nResult;
					}

					// SetEndorsementText raises its own error event, so its result is returned
					// without another.
					nResult = SetEndorsementText();
					if(nResult != 0)
					{
						return nResult;
					}
				}
				
				//set pocket count
				if (initMsg.m_scannerType == 3 || initMsg.m_scannerType == 4)
				{
					pocketCount = 2;
				}
				else
				{
					pocketCount = 1;
				}
				
				//multi pocket set
				if (initMsg.m_scannerType == 3 || initMsg.m_scannerType == 4)
				{
					// For type 4 the pocket callback is registered with parameter 269, so the
					// driver will call SetCsdPocket during feeding. Type 3 gets single-pocket
					// values here even though pocketCount is 2 for it. None of these ParSet
					// results is checked.
					if (initMsg.m_scannerType == 4)
					{
						Csd.ParSet(270, 2);
						Csd.ParSet(273, 0);
						Csd.ParSet(269, SetCsdPocketDelegate);
					}
					else
					{
						//pocket parameters need to default back to 1 pocket
						Csd.ParSet(273, 1);
						Csd.ParSet(270, 1);
						Csd.ParSet(354, 1);
					}
				}

				// Double-feed uses parameter 174 for types 3 and 11 and parameter 282 for types 5
				// and 9. The remaining supported type, 4, falls to the serial number check.
				if(initMsg.m_scannerType == 3 || initMsg.m_scannerType == 11)
				{
					if(CanonSorterParams.DoubleFeedEnable)
					{
						Csd.ParSet(174, 1);
					}
					else
					{
						Csd.ParSet(174, 0);
					}
				}
				else if(initMsg.m_scannerType == 5 || initMsg.m_scannerType == 9)
				{
					if(CanonSorterParams.DoubleFeedEnable)
					{
						Csd.ParSet(282, 1);
					}
					else
					{
						Csd.ParSet(282, 0);
					}
				}
				else if(this.snString.Trim().Length > 2)
				{
					//double-feed detection is only available from serial number 306463 on
					int val = int.Parse(this.snString.Substring(2));
					// val is the serial number without its first two characters; for example
					// "AB306500" gives 306500, which passes the threshold. A non-numeric remainder
					// makes int.Parse throw, and the catch below returns -1, so Initialize fails.
					// Below the threshold, neither branch writes anything.
					if(CanonSorterParams.DoubleFeedEnable)
					{
						if(val >= 306463)
						{
							Csd.ParSet(282, 1);
						}
						else
						{
							//do nothing - serial number not compatible with fold-over detection
							WscEvents.WriteLog(this, LogCategory.InitSequence,"Double-feed detection unavailable.");
						}
					}
					else
					{
						if(val >= 306463)
						{
							Csd.ParSet(282, 0);
						}
					}
				}
				else
				{
					//do nothing - cannot get serial number
					WscEvents.WriteLog(this, LogCategory.InitSequence,"Double-feed detection unavailable.");
				}

				// nResult holds the last checked result, which is 0 on every path that gets this
				// far, because the pocket and double-feed calls do not assign it.
				return nResult;
			}
			catch(Exception e)
			{
				// The -1 is not passed through ConvertErrorCode; the -200 error event carries the
				// exception text instead.
				errorString = "InitializeParameters error: " + e.Message;
				HandlePendingError(-200, errorString);
				return -1;
			}
		}

		/// <summary>
		/// This pushes the endorsement settings for the next document. It returns 0 on success, the
		/// first failing ParSet result (the settings after it are not sent), or -200 on an exception.
		/// </summary>
		private int SetEndorsementText()
		{
			try
			{
				int nResult = 0;

				//initialize endorsement variables
				string tempStr = initMsg.m_endorsementText;
				//trim any trailing spaces in the endorsement text
				tempStr = tempStr.TrimEnd(new char[]{});
		
				//check zero fill
				if(tempStr.IndexOf("<C>") > -1 && initMsg.m_nZeroFillLength > 0)
				{
					// The text has already lost its trailing whitespace, since TrimEnd with an
					// empty array trims whitespace. With a zero fill length of 8, every "<C>"
					// becomes "<C8>"; with no "<C>" or a length of 0, the text is sent unchanged.
					tempStr = tempStr.Replace("<C>", "<C" + initMsg.m_nZeroFillLength.ToString() + ">");
				}
		
				//sequence start += item number
				var nextSeqNum = initMsg.m_seqStart + ((itemNumber + 1) * initMsg.m_nSequenceIncrement);
				// The number is for the item after the current count. With seqStart 1000,
				// increment 1 and itemNumber 0 it is 1001, which matches what FeedLoop reports for
				// that item as seqStart plus docNumber.
				string tempSeqStart = nextSeqNum.ToString();

				nResult = Csd.ParSet(60, 1);

				// Each following call runs only while nResult is still 0, so the first failure
				// skips the rest and its code is returned.
				if(nResult == 0) nResult = Csd.ParSet(173, 0);

				// Type 3 skips parameter 225; every other type sets it to 1.
				if(initMsg.m_scannerType != 3)
				{
					if(nResult == 0) nResult = Csd.ParSet(225, 1);
				}
				//endorse offset
				if(nResult == 0) nResult = Csd.ParSet(65, (int)initMsg.m_endorseOffset);

				//sequence start
				if(nResult == 0) nResult = Csd.ParSet(284, tempSeqStart);

				//sequence increment
				if(nResult == 0) nResult = Csd.ParSet(71, (int)initMsg.m_nSequenceIncrement);

				//endorsement string
				if(nResult == 0) nResult = Csd.ParSet(62, tempStr);

				//imprinter timing
				if(nResult == 0) nResult = Csd.ParSet(262, 0);

				//done setting endorsement info
				if(nResult != 0)
				{
					// The error event uses -200, so it maps to ET_GEN_INITIALIZE even when
					// FeedLoop is the caller, while the driver's own code is what gets returned.
					HandlePendingError(-200, "Failed to set endorsement text: result=" + nResult);
					return nResult;
				}
				else
				{
					return 0;
				}
			}
			catch(Exception e)
			{
				HandlePendingError(-200, "Failed to set endorsement text: " + e.Message);
				return -200;
			}
		}

		/// <summary>
		/// The outer loop polls parameter 198 until it reads 0 and then starts a scan; the inner
		/// loop reads items until a read returns non-zero. A result of 6, no paper per
		/// ConvertErrorCode, sends control back to polling, while any other non-zero code ends the
		/// feed.
		/// </summary>
		private void FeedLoop()
		{
			try
			{
				// The 1.5 second pause comes before any stop check, so a stop requested now is
				// seen only after it.
				Thread.Sleep(1500);
	
				WscEvents.WriteLog(this, LogCategory.FeedSequence, "Feed loop started...");
				int nResult = 0;
				// Polling repeats while results are 0 or 6. A batch that ends with any other code
				// leaves nResult outside that set, so the loop exits after the error is reported.
				while(nResult == 0 || nResult == 6)
				{
					if(stopScanCalled)
					{
						WscEvents.WriteLog(this, LogCategory.FeedSequence, "Outer Feed Loop detected a stop call.");
						stopScanCalled = false;
						
						// For a shutdown, the StopScanEvent is skipped because Shutdown answers
						// with its own event after the loop.
						if(sdWhileFeeding)
						{
							break;
						}
						else
						{
							WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
							break;
						}
					}

					int nStatus = 0;
					nResult = Csd.ParGet(198, ref nStatus);
					// With no paper, the loop spins straight back to the stop check with no pause
					// between polls.
					if(nResult == 6)
					{
						//no paper loaded - keep polling
						continue;
					}
					if(nResult != 0)
					{
						HandlePendingError(nResult, "CsdParGet() [CSDP_FEEDER_LOADED] error.");
						break;
					}
					
					// A pocket filled during the previous batch ends the feed here with code 34,
					// before another StartScan.
					if (pocketFullFlag)
					{
						HandlePendingError(34, "CsdStartScan failed");
						break;
					}

					nResult = Csd.StartScan(null, IntPtr.Zero, IntPtr.Zero);
					if(nResult != 0)
					{
						// isFeeding is cleared before HandlePendingError runs, so that method's
						// extra parameter write is skipped for this error.
						isFeeding = false;
						HandlePendingError(nResult, "CsdStartScan failed");
						break;
					}

					do
					{
						// The flag is cleared only in the outer loop, so Csd.StopScan is called on
						// every pass, and the loop keeps reading until a read returns non-zero.
						if(stopScanCalled)
						{
						
							WscEvents.WriteLog(this,LogCategory.FeedSequence, "Inner Feed Loop detected a stop call. Calling CsdStopScan.");
							Csd.StopScan();
						}

						//declare image data and build image data
						byte[] frontImage = null;
						byte[] frontDisplayImage = null;
						byte[] backImage = null;
						byte[] backDisplayImage = null;

						//bitonal TIFF
						CEIIMAGEINFO2 FrontImageInfo = new CEIIMAGEINFO2();
						// cbSize must hold the marshalled size of its own descriptor before
						// ReadPage2. Both display images ask for JPEG at quality 75, and the other
						// two use compression 3 with file type 1.
						FrontImageInfo.cbSize = (IntPtr)Marshal.SizeOf(FrontImageInfo);
						FrontImageInfo.nCompType = 3;
						FrontImageInfo.nFileType = 1;
	
						//grayscale JPEG
						CEIIMAGEINFO2 FrontDisplayImageInfo = new CEIIMAGEINFO2();
						FrontDisplayImageInfo.cbSize = (IntPtr)Marshal.SizeOf(FrontDisplayImageInfo);
						FrontDisplayImageInfo.nCompType = 4;
						FrontDisplayImageInfo.nFileType = 2;
						FrontDisplayImageInfo.nJpegQuality = 75;
	
						CEIIMAGEINFO2 BackImageInfo = new CEIIMAGEINFO2();
						BackImageInfo.cbSize = (IntPtr)Marshal.SizeOf(BackImageInfo);
						BackImageInfo.nCompType = 3;
						BackImageInfo.nFileType = 1;

						CEIIMAGEINFO2 BackDisplayImageInfo = new CEIIMAGEINFO2();
						BackDisplayImageInfo.cbSize = (IntPtr)Marshal.SizeOf(BackDisplayImageInfo);
						BackDisplayImageInfo.nCompType = 4;
						BackDisplayImageInfo.nFileType = 2;
						BackDisplayImageInfo.nJpegQuality = 75;
	
						StringBuilder strMICR = new StringBuilder(1024);

						//get the front item
						if(nResult == 0)
						{
							// The four reads run in this fixed order, and each runs only if all
							// earlier steps returned 0; a 6 on the first read ends the batch
							// without an error report.
							nResult = Csd.ReadPage2(ref FrontImageInfo);
							if(nResult == 0)
							{
								WscEvents.WriteLog(this, LogCategory.FeedSequence,"Detected new scan item. Capturing item.");
								// The array is two bytes longer than the copied image, so its last
								// two bytes stay zero.
								frontImage = new Byte[(int)FrontImageInfo.tImageSize + 2];
								Marshal.Copy(FrontImageInfo.lpImage, frontImage, 0, (int)FrontImageInfo.tImageSize);
								//MICR data
								nResult = Csd.ParGet(133, strMICR);
							}
							
							// ReleaseImage runs even when the read or the MICR read failed. A MICR
							// failure also sets nResult, which skips the later reads for this
							// item.
							Csd.ReleaseImage(ref FrontImageInfo);
						}
						//get the display front
						if(nResult == 0)
						{
							nResult = Csd.ReadPage2(ref FrontDisplayImageInfo);
							if(nResult == 0)
							{
								frontDisplayImage = new Byte[(int)FrontDisplayImageInfo.tImageSize + 2];
								Marshal.Copy(FrontDisplayImageInfo.lpImage, frontDisplayImage, 0, (int)FrontDisplayImageInfo.tImageSize);
							}
							
							Csd.ReleaseImage(ref FrontDisplayImageInfo);
						}
						//get the back item
						if(nResult == 0)
						{
							nResult = Csd.ReadPage2(ref BackImageInfo);
							if(nResult == 0)
							{
								backImage = new Byte[(int)BackImageInfo.tImageSize + 2];
								Marshal.Copy(BackImageInfo.lpImage, backImage, 0, (int)BackImageInfo.tImageSize);
							}
							
							Csd.ReleaseImage(ref BackImageInfo);
						}
						//get the display back
						if(nResult == 0)
						{
							nResult = Csd.ReadPage2(ref BackDisplayImageInfo);
							if(nResult == 0)
							{
								backDisplayImage = new Byte[(int)BackDisplayImageInfo.tImageSize + 2];
								Marshal.Copy(BackDisplayImageInfo.lpImage, backDisplayImage, 0, (int)BackDisplayImageInfo.tImageSize);
							}
							
							Csd.ReleaseImage(ref BackDisplayImageInfo);
						}

						//post item captured message
						if(nResult == 0)
						{
							// Counters advance only when all reads succeed. With seqStart 1000 and
							// increment 5, the first item is reported with sequence 1005.
							itemNumber = itemNumber + 1;
							docNumber = docNumber + (int)initMsg.m_nSequenceIncrement;				
							//cleanup the raw MICR data
							string tempMICR = strMICR.ToString();
							// None of these five replacements produces a character that a later
							// one replaces, so their order does not change the result.
							tempMICR = tempMICR.Replace(':', 'd');
							tempMICR = tempMICR.Replace('<', 'c');
							tempMICR = tempMICR.Replace(';', 'b');
							tempMICR = tempMICR.Replace('=', '-');
							tempMICR = tempMICR.Replace('@', '!');
					
							//check for no grayscale
							if(initMsg.m_bUseGrayscale == false)
							{
								// The display images were still read and released; they are only
								// dropped from the event.
								frontDisplayImage = null;
								backDisplayImage = null;
							}

							//build end of record message
							WscEvents.ItemCapturedEvent(this, this.itemNumber, this.initMsg.m_seqStart + this.docNumber, tempMICR, frontImage, backImage, frontDisplayImage, backDisplayImage);
						}
						else if(nResult == 34)
						{
							// Code 34 without a full pocket counts as success: nResult is reset,
							// and continue jumps to the do-while test, which sees 0 and reads
							// again. With the flag set, the code stays 34, StopScan runs below and
							// the loop exits.
							if(pocketFullFlag == false)
                            {
                                nResult = 0;
                                continue;
                            }
						}
						if (pocketFullFlag)
						{
							Csd.StopScan();
						}
					}while(nResult == 0);

					//check the error before looping back to the main feed loop.
					if(nResult != 6)
					{
						// Any ending other than no paper is reported and counted as a fed item, so
						// the next endorsement number skips one. For example, itemNumber 3 becomes
						// 4, and SetEndorsementText then sends seqStart plus 5 times the
						// increment.
						HandlePendingError(nResult, "Error occurred while feeding.");
						//increment our internal counters as if another document was fed.
						itemNumber = itemNumber + 1;
						docNumber = docNumber + (int)initMsg.m_nSequenceIncrement;
						if(initMsg.m_endorsementText.Trim().Length > 0)
						{
							// SetEndorsementText raises its own error event on failure; its result
							// is not checked here.
							SetEndorsementText();
						}
					}
				}

				// A stop that came while the feed ended on an error is answered here, unless it came
				// from Shutdown, which answers with its own ShutdownEvent.
				if(stopScanCalled)
				{
					stopScanCalled = false;
					if(!sdWhileFeeding)
					{
						WscEvents.StopScanEvent(this, true, "Stop Scan routine complete.  Feed stopped...");
					}
				}

				WscEvents.WriteLog(this, LogCategory.StopFeedSequence, "FeedLoop terminating.");
				// isFeeding must be cleared before Shutdown is called again; otherwise Shutdown
				// would take its mid-feed branch and only request another stop.
				isFeeding = false;

				if(sdWhileFeeding)
				{
					sdWhileFeeding = false;
					Shutdown();
				}
				feedLoopThread = null;
			}
			catch(Exception e)
			{
				// An exception skips both answers: stopScanCalled and isFeeding are cleared,
				// sdWhileFeeding is left as it is, and no StopScanEvent or ShutdownEvent is
				// raised.
				HandlePendingError(-206, "Exception while feeding: " + e.Message);
				stopScanCalled = false;
				isFeeding = false;
				feedLoopThread = null;
			}
		}

		/// <summary>
		/// The driver runs this during feeding once it is registered with parameter 269 for type 4.
		/// With two pockets, the first block with lParam 18 or 48 moves pocketNum to 2, and the
		/// next one sets pocketFullFlag; with one pocket, the first such block sets the flag.
		/// Reason 4 sends the current pocketNum with parameter 268.
		/// </summary>
		public void SetCsdPocket(int dwReason, int lParam, int nStatus)
		{
			if (dwReason == 5)//blocked
			{
				if (lParam == 18 || lParam == 48)//no available pocket
				{
					if (this.pocketNum == 1)// destination 1
					{
						if (this.pocketCount == 1)//pocket count
						{
							this.pocketFullFlag = true;
						}
						else
						{
							//forces destination 2
							this.pocketNum = 2;
						}
					}
					else
					{
						this.pocketFullFlag = true;
					}
				}
			}
			if (dwReason == 4)
			{
				Csd.ParSet(268, this.pocketNum);
			}
		}

		/// <summary>
		/// ConvertErrorCode runs as an argument before this.errorString is read, and it overwrites
		/// errorString for driver codes and unknown codes. So for code 7 the event carries the
		/// driver's formatted text, for 99 it carries "Unknown Error.", and for -200 to -206 it
		/// keeps strErr.
		/// </summary>
		private void HandlePendingError(int nErr, string strErr)
		{
			this.errorString = strErr;
			WscEvents.ErrorEvent(this, (int)ConvertErrorCode(nErr), this.errorString);
			this.errorString = "";

			if(isFeeding)
			{
				try
				{
					int nStopResult = -1;
					int max_retry = 0;
					// Parameter 176 is written up to three times, stopping at the first
					// non-negative result, so a positive driver error ends the retries. Exceptions
					// here are swallowed.
					while(nStopResult < 0 && max_retry < 3)
					{
						nStopResult = Csd.ParSet(176, 0);
						max_retry++;
					}
					max_retry = 0;
				}
				catch(Exception)
				{
					//do nothing...
				}
			}
		}

		/// <summary>
		/// Codes -200 to -206 map to general types and leave errorString alone. Each listed driver
		/// code also puts Csd.FormatString's text for that code into errorString, and
		/// HandlePendingError relies on that side effect.
		/// </summary>
		private WSErrorTypes ConvertErrorCode(int nErr)
		{
			WSErrorTypes errCode = WSErrorTypes.ET_NULL;
			StringBuilder errorMessage = new StringBuilder(1024);
			int errorSize = 1024;

			switch (nErr)
			{
				//CaptureNET Error Codes
				case -200:
					{
						errCode = WSErrorTypes.ET_GEN_INITIALIZE;
						break;
					}
				case -201:
					{
						errCode = WSErrorTypes.ET_GEN_GET_SCAN_INFO;
						break;
					}
				case -202:
					{
						errCode = WSErrorTypes.ET_GEN_START_FEED;
						break;
					}
				case -203:
					{
						errCode = WSErrorTypes.ET_GEN_STOP_FEED;
						break;
					}
				case -204:
					{
						errCode = WSErrorTypes.ET_GEN_SHUTDOWN;
						break;
					}
				case -205:
					{
						errCode = WSErrorTypes.ET_GEN_ENDORSE;
						break;
					}
				case -206:
					{
						errCode = WSErrorTypes.ET_GEN_FEEDING;
						break;
					}
				
				//Canon general errors
				case 2://CSDERR_NODEVICE
					{
						errCode = WSErrorTypes.ET_CSD_NODEVICE;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 4://CSDERR_BADFILE
					{
						errCode = WSErrorTypes.ET_CSD_BADFILE;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 5://CSDERR_BADPARM
					{
						errCode = WSErrorTypes.ET_CSD_BADPARM;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 6://CSDERR_NOPAPER
					{
						errCode = WSErrorTypes.ET_CSD_NOPAPER;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 7://CSDERR_JAM
					{
						errCode = WSErrorTypes.ET_CSD_JAM;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 8://CSDERR_COVEROPEN
					{
						errCode = WSErrorTypes.ET_CSD_COVEROPEN;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 26://CSDERR_NOMEM
					{
						errCode = WSErrorTypes.ET_CSD_NOMEM;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 16://CSDERR_NOTREADY
					{
						errCode = WSErrorTypes.ET_CSD_NOTREADY;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 27://CSDERR_UNKNOWN
					{
						errCode = WSErrorTypes.ET_CSD_UNKNOWN;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 17://CSDERR_HARDERROR
					{
						errCode = WSErrorTypes.ET_CSD_HARDERROR;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 29://CSDERR_CANCEL
					{
						errCode = WSErrorTypes.ET_CSD_CANCEL;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 30://CSDERR_NOCARTRIDGE
					{
						errCode = WSErrorTypes.ET_CSD_NOCARTRIDGE;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 34://CSDERR_DELIVERY_FULL
					{
						errCode = WSErrorTypes.ET_CSD_DELIVERYFULL;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 35://CSDERR_TIMEOUT
					{
						errCode = WSErrorTypes.ET_CSD_TIMEOUT;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 18://CSDERR_NOTSELECTED
					{
						errCode = WSErrorTypes.ET_CSD_NOTSELECTED;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
                case 20://CSDERR_DOUBLEFEED
                    {
                        errCode = WSErrorTypes.ET_CSD_DOUBLEFEED;
                        Csd.FormatString(nErr, errorMessage, ref errorSize);
                        errorString = errorMessage.ToString();
                        break;
                    }

				//canon csd lib error codes
				case 1000://CSDERR_SOFTWARE
					{
						errCode = WSErrorTypes.ET_CSD_SOFTWARE;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 1001://CSDERR_NOTFINDMODULE
					{
						errCode = WSErrorTypes.ET_CSD_NOTFINDMODULE;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}
				case 1002://CSDERR_DRIVERBUSY
					{
						errCode = WSErrorTypes.ET_CSD_DRIVERBUSY;
						Csd.FormatString(nErr, errorMessage, ref errorSize);
						errorString = errorMessage.ToString();
						break;
					}

				//Default Case
				default:
					// Unlisted codes, such as -1 or 1, land here.
					errCode = WSErrorTypes.ET_NULL;
					errorString = "Unknown Error.";
					break;
			}
			return errCode;
		}

		#endregion Private Implementation

		#region Windows Forms Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{

		}
		#endregion
	}
}
