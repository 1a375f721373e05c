using Xunit;

// The programs share process-wide state (CaptureNET's static events, files under CommonApplicationData),
// so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
