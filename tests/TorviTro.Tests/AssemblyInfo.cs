using Xunit;

// The program's managers are process-wide singletons (DbManager, ServiceManager, the frame decoder
// registry): the tests share them, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
