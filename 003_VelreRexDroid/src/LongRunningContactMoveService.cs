/*
 * Runs ContactMoveTask for the start intent's TokenNumber extra as an Android started service on a
 * thread-pool task. Cancellation is swallowed, and if the shared source has been cancelled by
 * then, a StopMoveTaskMessage is sent under "StopMoveMessage" on the main thread. OnBind returns
 * null, OnStartCommand returns Sticky and OnDestroy cancels the source.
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
    public class LongRunningContactMoveService : Service
    {
        CancellationTokenSource _cts;

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // One token source for every start command of this service, as in the load service.
            _cts = _cts ?? new CancellationTokenSource();

            // Because the token is passed to Task.Run, a start command arriving after cancellation
            // never runs this delegate and sends no message.
            Task.Run(() => {
                try {
                    // A missing extra gives null.
                    var tokenNumber = intent.GetStringExtra("TokenNumber");

                    var task = new ContactMoveTask() { TokenNumber = tokenNumber };
                    task.RunTask(_cts.Token).GetAwaiter().GetResult();
                } catch(OperationCanceledException) {
                } finally {
                    if (_cts.IsCancellationRequested) {
                        var message = new StopMoveTaskMessage();
                        Device.BeginInvokeOnMainThread(() => {
                            MessagingCenter.Send(message, "StopMoveMessage");
                        });
                    }
                }

            }, _cts.Token);

            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            if (_cts != null) {
                _cts.Token.ThrowIfCancellationRequested();
                _cts.Cancel();
            }

            base.OnDestroy();
        }
    }
}
