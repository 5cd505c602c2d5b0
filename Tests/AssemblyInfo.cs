// The tests share one site and one database: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
