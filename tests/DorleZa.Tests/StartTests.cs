using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorleZa.Tests
{
    public class StartTests
    {
        // Android creates MainApp and calls OnCreate; App.OnCreate sets up the folders first, and
        // the first folder is named by a hidden constant, so the start stops there.
        [Fact]
        public void MainAppOnCreateStopsAtTheFirstHiddenConstant()
        {
            var app = new MainApp(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            var error = Assert.Throws<InvalidOperationException>(() => app.OnCreate());
            Assert.Contains("offset 9172", error.Message);
            Assert.Contains("InitializePaths", error.StackTrace);
            Assert.Same(app, ContentReader.App.Instance);
        }
    }
}
