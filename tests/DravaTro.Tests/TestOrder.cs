// The program's classes keep their state in statics and share the local database file of the
// program's folder, as the program itself does on one machine: the test collections run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
