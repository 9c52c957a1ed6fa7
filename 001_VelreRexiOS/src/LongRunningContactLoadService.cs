using System;
using System.Threading;
using BigTed;
using UIKit;
using Xamarin.Forms;

namespace VelreRex.iOS
{
    public class LongRunningContactLoadService
    {
        nint _taskId;

        CancellationTokenSource _cts;

        public void Start()
        {
            _taskId = UIApplication.SharedApplication.BeginBackgroundTask(OnExpiration);
        }

        public void Stop()
        {
            MessagingCenter.Send<VelreRex.Messages.CancelledMessage>(new VelreRex.Messages.CancelledMessage(), "CancelledMessage");

            // EndBackgroundTask is called on the main thread.
            if (_taskId != -1)
            {
                BTProgressHUD.Dismiss();
                UIApplication.SharedApplication.InvokeOnMainThread(() => UIApplication.SharedApplication.EndBackgroundTask(_taskId));
            }
        }

        void OnExpiration()
        {
            // On expiration, subscribers are told the load was cancelled before the token is
            // cancelled. _cts may be null.
            MessagingCenter.Send<VelreRex.Messages.CancelledMessage>(new VelreRex.Messages.CancelledMessage(), "CancelledMessage");

            if (_cts != null)
                _cts.Cancel();
        }
    }
}
