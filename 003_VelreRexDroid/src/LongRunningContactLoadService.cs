/*
 * Runs ContactLoadTask as an Android started service on a thread-pool task, blocking that thread
 * until the load ends. Cancellation is swallowed, and if the shared source has been cancelled by
 * then, a CancelledMessage is posted through MessagingCenter on the main thread. OnBind returns
 * null, OnStartCommand returns Sticky, and OnDestroy cancels the source.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using System.Threading;
using Xamarin.Forms;
using VelreRex.Messages;
using System.Threading.Tasks;

namespace VelreRex.Droid
{
    [Service]
    public class LongRunningContactLoadService : Service
    {
        CancellationTokenSource _cts;

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // One token source serves every start command of this service, so OnDestroy cancels
            // each load still running and each load's finally reads its own source.
            _cts = _cts ?? new CancellationTokenSource();

            Task.Run(() => {
                try {
                    var task = new ContactLoadTask();
                    task.RunTask(_cts.Token).GetAwaiter().GetResult();
                } catch(OperationCanceledException) {
                } finally {
                    if (_cts.IsCancellationRequested) {
                        var message = new CancelledMessage();
                        Device.BeginInvokeOnMainThread(() => {
                            MessagingCenter.Send(message, "CancelledMessage");
                        });
                    }
                }
            }, _cts.Token);

            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            if (_cts != null)
            {
                // If the source is already cancelled, this throws OperationCanceledException, so
                // Cancel and base.OnDestroy are not reached.
                _cts.Token.ThrowIfCancellationRequested();
                _cts.Cancel();
            }

            base.OnDestroy();
        }
    }
}
