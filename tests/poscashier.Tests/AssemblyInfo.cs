// The tests share process-wide state (config.ini, POS_DEVICES, Console.Out, libgdiplus): one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
