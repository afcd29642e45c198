using Xunit;

// The WinForms and OpenGL tests share Mono's one UI thread and X display: run the classes one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
