/*
 * Gives the tests one WinForms UI thread and a recorder for CaptureNET's events. UiThread starts a
 * background STA thread with a message loop and runs actions on it synchronously, rethrowing any
 * failure on the calling thread. CaptureSession creates CaptureNET on that thread and subscribes
 * to the WscEvents static events. Completion, item and error events go both to a history list and
 * to a blocking queue that Next consumes, and log events go to a separate list. Dispose shuts down
 * a session that is still open and removes the subscriptions. Static helpers build init messages,
 * run a complete host session, and compare item images with the check files by sampling dark and
 * light areas.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CaptureNET;
using Xunit;

namespace WebScanCapture.Tests
{
    /// <summary>
    /// One UI thread with a message loop for the whole test run, as a WinForms host has.
    /// </summary>
    internal static class UiThread
    {
        /// <summary>
        /// Made on first use of UiThread and kept for the whole run, so all tests share one thread
        /// and message loop.
        /// </summary>
        static readonly Control control = Start();

        static Control Start()
        {
            Control created = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                created = new Control();
                // Control.Invoke needs a window handle; creating the control and reading Handle
                // here ties that handle to this thread, so invoked work runs on it.
                created.CreateControl();
                IntPtr handle = created.Handle;
                // Signalled only once the handle exists, so Start never returns a control that
                // cannot yet be invoked.
                ready.Set();
                // Runs the message loop with no main form, so it only ends with the process; the
                // thread is a background one and does not keep the process alive.
                Application.Run();
            });
            thread.IsBackground = true;
            // WinForms controls and modal dialogs need a single-threaded apartment, which must be
            // set before the thread starts.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return created;
        }

        public static void Invoke(Action action)
        {
            Exception failure = null;
            // Control.Invoke waits for the delegate to finish. The failure is caught there and
            // rethrown here, wrapped with the original as inner exception, so the test fails with
            // the UI thread's error.
            control.Invoke((MethodInvoker)delegate
            {
                try { action(); }
                catch (Exception ex) { failure = ex; }
            });
            if (failure != null) throw new Exception("On the UI thread: " + failure.Message, failure);
        }

        public static T Invoke<T>(Func<T> func)
        {
            T result = default(T);
            // Invoke waits for the action, so result is already set when it is returned.
            Invoke(() => { result = func(); });
            return result;
        }
    }

    /// <summary>
    /// A CaptureNET instance made on the UI thread, as the programs make it, with every WscEvents
    /// event recorded in the order it arrives.
    /// </summary>
    internal sealed class CaptureSession : IDisposable
    {
        public static readonly string Items = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "items");

        public CaptureNET.CaptureNET Net { get; private set; }
        public readonly List<EventArgs> Events = new List<EventArgs>();
        public readonly List<string> Log = new List<string>();
        /// <summary>
        /// The queue that Next takes from; Events keeps the full history for timeout messages.
        /// </summary>
        readonly BlockingCollection<EventArgs> pending = new BlockingCollection<EventArgs>();

        public CaptureSession(string items = null)
        {
            // Process-wide, so it is set before CaptureNET is created; it names the given folder,
            // or Items when none is given.
            Environment.SetEnvironmentVariable("WEBSCAN_STUB_ITEMS", items ?? Items);
            UiThread.Invoke(() => { Net = new CaptureNET.CaptureNET(); });
            // WscEvents events are static, so these handlers stay attached across tests until
            // Dispose removes them.
            WscEvents.InitializeCompleteEvent += Record;
            WscEvents.ScannerInfoReadyEvent += Record;
            WscEvents.StartScanCompleteEvent += Record;
            WscEvents.StopScanCompleteEvent += Record;
            WscEvents.ShutdownCompleteEvent += Record;
            WscEvents.ScanItemReadyEvent += Record;
            WscEvents.ScanErrorEvent += Record;
            WscEvents.WriteLogEvent += RecordLog;
        }

        /// <summary>
        /// One generic method serves every event type; T is inferred from each event's handler
        /// type.
        /// </summary>
        void Record<T>(object sender, T e) where T : EventArgs
        {
            // Events may be raised off the test thread, hence the lock around the history list.
            lock (Events) Events.Add(e);
            pending.Add(e);
        }

        void RecordLog(object sender, WriteLogEventArgs e)
        {
            lock (Log) Log.Add(e.m_nCode + ": " + e.m_strMsg);
        }

        /// <summary>Runs a CaptureNET call on the UI thread.</summary>
        public void Call(Action<CaptureNET.CaptureNET> call)
        {
            UiThread.Invoke(() => call(Net));
        }

        /// <summary>The next event of type T; events of other types before it are passed over.</summary>
        public T Next<T>(int timeoutMs = 30000) where T : EventArgs
        {
            // The deadline is absolute, so the whole wait, including discarded events, stays
            // within timeoutMs. Math.Max keeps the timeout at zero or more once it has passed,
            // because -1 would mean waiting forever.
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            EventArgs e;
            while (pending.TryTake(out e, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
            {
                // Events of other types are taken from the queue and lost to later Next calls,
                // though they stay in Events.
                if (e is T) return (T)e;
            }
            // The message lists every recorded event and the last 15 log lines.
            throw new TimeoutException("No " + typeof(T).Name + " within " + timeoutMs + " ms. Events: "
                + string.Join(" | ", Events.Select(Describe)) + " Log: " + string.Join(" | ", Log.Skip(Math.Max(0, Log.Count - 15))));
        }

        static string Describe(EventArgs e)
        {
            // Only public fields are shown, and byte arrays are left out so image buffers do not
            // flood the message.
            var fields = e.GetType().GetFields().Where(f => f.FieldType != typeof(byte[])).Select(f => f.Name + "=" + f.GetValue(e));
            return e.GetType().Name + "{" + string.Join(",", fields) + "}";
        }

        /// <summary>
        /// Removes every WscEvents handler of a host object (a form) that is done, as its process
        /// would by exiting, so that it does not answer the next test's events.
        /// </summary>
        public static void Detach(object host)
        {
            // Each field-like event keeps its handlers in a private static field, so reading the
            // non-public static fields reaches every event; fields that hold no delegate give null
            // and are passed over.
            foreach (var field in typeof(WscEvents).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
            {
                var handlers = field.GetValue(null) as Delegate;
                if (handlers == null) continue;
                // Delegate.Remove returns a new delegate, so the field is read again for each
                // removal; the invocation list being looped over is a copy and stays unchanged.
                foreach (Delegate handler in handlers.GetInvocationList().Where(d => d.Target == host))
                    field.SetValue(null, Delegate.Remove((Delegate)field.GetValue(null), handler));
            }
        }

        public static InitReqMessage Message(int scannerType, long seqStart = 1000, long increment = 1)
        {
            return new InitReqMessage { m_scannerType = scannerType, m_seqStart = seqStart, m_nSequenceIncrement = increment };
        }

        /// <summary>
        /// A whole session as a host runs it: initialize, scanner info, start, the given number of
        /// items, stop, shutdown, and a second initialize and shutdown. Each step must succeed.
        /// </summary>
        public SessionResult RunSession(InitReqMessage msg, int itemCount)
        {
            var result = new SessionResult();
            Call(n => n.InitializeScanner(msg));
            var init = Next<InitializeCompleteEventArgs>();
            Assert.True(init.m_bSuccess, init.m_strInitReqStat);
            Call(n => n.GetScannerInfo());
            result.Info = Next<ScannerInfoReadyEventArgs>();
            Assert.True(result.Info.m_bSuccess, result.Info.m_strScanInfoReqStat);
            Call(n => n.StartCapture());
            var start = Next<StartScanCompleteEventArgs>();
            Assert.True(start.m_bSuccess, start.m_strStartFeedInitStat);
            // Waits for exactly itemCount items; any further item would be discarded by the wait
            // for the stop event.
            for (int i = 0; i < itemCount; i++) result.Items.Add(Next<ScanItemReadyEventArgs>());
            Call(n => n.StopCapture());
            var stop = Next<StopScanCompleteEventArgs>();
            Assert.True(stop.m_bSuccess, stop.m_strTrkStopStat);
            Call(n => n.ShutDownScanner());
            var shutdown = Next<ShutdownCompleteEventArgs>();
            Assert.True(shutdown.m_bSuccess, shutdown.m_strShutDownStat);
            // A second initialize and shutdown check that the instance can be used again after a
            // shutdown.
            Call(n => n.InitializeScanner(msg));
            init = Next<InitializeCompleteEventArgs>();
            Assert.True(init.m_bSuccess, "again: " + init.m_strInitReqStat);
            Call(n => n.ShutDownScanner());
            shutdown = Next<ShutdownCompleteEventArgs>();
            Assert.True(shutdown.m_bSuccess, "again: " + shutdown.m_strShutDownStat);
            return result;
        }

        /// <summary>
        /// Each item carries, in order, the MICR line of its check's .micr file, the sequence number
        /// start + n * increment, and front and back images that show that check's pictures.
        /// </summary>
        public static void AssertItemsAreTheChecks(IList<ScanItemReadyEventArgs> items, InitReqMessage msg, string folder = null)
        {
            // Sorted ordinally so the nth item is compared with the nth .micr file; the item count
            // must equal the file count.
            string[] checks = Directory.GetFiles(folder ?? Items, "*.micr").OrderBy(f => f, StringComparer.Ordinal).ToArray();
            Assert.Equal(checks.Length, items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                string name = checks[i].Substring(0, checks[i].Length - ".micr".Length);
                Assert.Equal(File.ReadAllText(checks[i]).Trim(), items[i].m_strMicrLine.Trim());
                // Numbering starts one increment after the start: with start 1000 and increment 1,
                // the first two items are 1001 and 1002.
                Assert.Equal(msg.m_seqStart + (i + 1) * msg.m_nSequenceIncrement, items[i].m_nSequenceNum);
                AssertPicture(name + ".front.png", items[i].m_pBWFrontImgBuf);
                AssertPicture(name + ".back.png", items[i].m_pBWBackImgBuf);
            }
        }

        /// <summary>
        /// The encoded image has the picture's size and the same dark and light areas, whatever its
        /// format and depth.
        /// </summary>
        public static void AssertPicture(string pictureFile, byte[] encoded)
        {
            Assert.NotNull(encoded);
            using (var expected = new Bitmap(pictureFile))
            using (var actual = new Bitmap(new MemoryStream(encoded)))
            {
                Assert.Equal(expected.Size, actual.Size);
                // Samples the centres of a 16 by 8 grid: for a width of 240, column 0 is at 1 *
                // 240 / 32 = 7 and column 15 at 31 * 240 / 32 = 232. Only whether each sample is
                // darker than half brightness must agree, so format, colour depth and compression
                // do not matter.
                for (int gy = 0; gy < 8; gy++)
                    for (int gx = 0; gx < 16; gx++)
                    {
                        int x = (2 * gx + 1) * expected.Width / 32, y = (2 * gy + 1) * expected.Height / 16;
                        Assert.True(expected.GetPixel(x, y).GetBrightness() < 0.5 == actual.GetPixel(x, y).GetBrightness() < 0.5,
                            pictureFile + " differs at " + x + "," + y);
                    }
            }
        }

        public void Dispose()
        {
            // Only an open session that is not marked as busy is shut down; a timeout is ignored
            // so that the unsubscribing below still happens and later tests do not feed this
            // queue.
            if (Net.instanceInitialized && !Net.isProcessing)
            {
                Call(n => n.ShutDownScanner());
                try { Next<ShutdownCompleteEventArgs>(10000); } catch (TimeoutException) { }
            }
            WscEvents.InitializeCompleteEvent -= Record;
            WscEvents.ScannerInfoReadyEvent -= Record;
            WscEvents.StartScanCompleteEvent -= Record;
            WscEvents.StopScanCompleteEvent -= Record;
            WscEvents.ShutdownCompleteEvent -= Record;
            WscEvents.ScanItemReadyEvent -= Record;
            WscEvents.ScanErrorEvent -= Record;
            WscEvents.WriteLogEvent -= RecordLog;
        }
    }

    /// <summary>
    /// Holds the scanner info and the items that RunSession collected.
    /// </summary>
    internal sealed class SessionResult
    {
        public ScannerInfoReadyEventArgs Info;
        public readonly List<ScanItemReadyEventArgs> Items = new List<ScanItemReadyEventArgs>();
    }
}
