using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorleZa.Tests
{
    // The start as the host does it, and the check that a job's entry stops at a hidden constant.
    static class Host
    {
        // App.Instance holds the application weakly; the tests keep it alive.
        static MainApp app;

        // MainApp.OnCreate sets App.Instance and the handler, then stops at the data folder.
        public static MainApp StartApp()
        {
            app = new MainApp(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            Assert.Throws<InvalidOperationException>(() => app.OnCreate());
            return app;
        }

        // The entry runs app code up to a hidden constant (possibly inside a type initializer): the offset is named in
        // the message and the given methods are on the way there.
        public static void StopsAt(Action entry, int offset, params string[] methods)
        {
            Exception error = Record.Exception(entry), hidden = error;
            while (hidden is TypeInitializationException) hidden = hidden.InnerException;
            Assert.IsType<InvalidOperationException>(hidden);
            Assert.Contains("offset " + offset + " ", hidden.Message);
            foreach (string method in methods) Assert.Contains(method, error.ToString());
        }
    }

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
