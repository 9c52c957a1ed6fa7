using VelreRex.Messages;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace VelreRex
{
    public class ContactMoveTask
    {
        public string TokenNumber { get; set; }

        /// <summary>
        /// Does nothing when another sync holds App.SyncLock. This method never clears the lock, so
        /// it stays set after the sync finishes or throws.
        /// </summary>
        public async Task RunTask(CancellationToken token)
        {
            await Task.Run(async () =>
            {
                if (!App.SyncLock)
                {
                    App.SyncLock = true;
                    // Checked only after the lock has been taken, so a cancellation here leaves
                    // the lock set.
                    token.ThrowIfCancellationRequested();

                    SyncPuchMessage pushMessage = new SyncPuchMessage();
                    // MessagingCenter subscribers update the UI, so sends are marshalled to the
                    // main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Send(pushMessage, "SyncPuchMessage");
                    });

                    
                    await global::Data.WSRecruitment.ContactSyncAfterToken(TokenNumber);


                    MoveMessage message = new MoveMessage();
                    message.isCompleted = true;
                    message.IsRedirecting = "1";

                    // No redirect or stop message is sent until the app has finished initialising.
                    if (App.AppInit)
                    {
                        if (Device.OS == TargetPlatform.Android)
                        {
                            // On Android in the background, the move timer is stopped instead of
                            // navigating. Other platforms always redirect.
                            if (App.IsRunningOnBackground)
                            { 
                                //Stop Token swich timer...
                               
                                      Device.BeginInvokeOnMainThread(() =>
                                      {
                                        MessagingCenter.Send(new StopMoveTaskMessage(), "StopMoveMessage");
                                      });
                              
                            
                            }
                            else
                            {
                                       
                      
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                   MessagingCenter.Send(message, "RedirectToContactPage");
                                });
                              
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                MessagingCenter.Send(message, "RedirectToContactPage");
                            });
                        }
                    }
                }
            }, token);
        }

    }

    public class StopMoveTaskMessage
    {
    }
}
