using Xunit;

// Tests change process-wide state (the http_proxy variable, the credential store, WinForms), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
