// Stand-in for Android: Android.OS (the background task that reports on the UI queue, the
// vibrator), Android.Runtime (how the app names its Resource class) and Android.Resource (the
// platform's own ids).
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.Host;

namespace Android.OS
{
    public class Bundle
    {
    }

    public abstract class AsyncTask<TParams, TProgress, TResult>
    {
        protected virtual void OnPreExecute() { }

        protected abstract TResult RunInBackground(params TParams[] @params);

        protected virtual void OnProgressUpdate(params TProgress[] values) { }

        protected virtual void OnPostExecute(TResult result) { }

        protected void PublishProgress(params TProgress[] values)
        {
            Device.Post(() => OnProgressUpdate(values));
        }

        /// <summary>
        /// OnPreExecute runs at once, RunInBackground on another thread, the rest on the UI queue.
        /// </summary>
        public AsyncTask<TParams, TProgress, TResult> Execute(params TParams[] @params)
        {
            OnPreExecute();
            Device.TaskStarted();
            Task.Run(() =>
            {
                try
                {
                    var result = RunInBackground(@params);
                    Device.TaskEnded(() => OnPostExecute(result));
                }
                catch (Exception exception)
                {
                    var failure = ExceptionDispatchInfo.Capture(exception);
                    Device.TaskEnded(failure.Throw);
                }
            });
            return this;
        }
    }

    public class Vibrator
    {
        /// <summary>
        /// As on Android, the app needs the VIBRATE permission in its manifest.
        /// </summary>
        public void Vibrate(long milliseconds)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            if (!Android.Content.Res.Resources.Manifest().Elements("uses-permission").Any(p => (string)p.Attribute(android + "name") == "android.permission.VIBRATE"))
            {
                throw new UnauthorizedAccessException("Vibrate needs android.permission.VIBRATE");
            }
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Updates the ids of referenced libraries; the app references none.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
        }
    }
}
