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
        /// Does nothing when another sync holds App.SyncLock. A redirect leaves the lock for the
        /// contact page that handles it to clear; every other ending clears it here.
        /// </summary>
        public async Task RunTask(CancellationToken token)
        {
            await Task.Run(async () =>
            {
                if (!App.SyncLock)
                {
                    // Checked before the lock is taken, so a cancellation leaves it free.
                    token.ThrowIfCancellationRequested();
                    App.SyncLock = true;

                    SyncPuchMessage pushMessage = new SyncPuchMessage();
                    // MessagingCenter subscribers update the UI, so sends are marshalled to the
                    // main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Send(pushMessage, "SyncPuchMessage");
                    });

                    
                    global::Models.ResponseStatus response = await global::Data.WSRecruitment.ContactSyncAfterToken(TokenNumber);
                    // A refused or failed sync updated nothing: no redirect, the lock is freed and
                    // the move stops.
                    if (!response.Code.Equals(1))
                    {
                        App.SyncLock = false;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            MessagingCenter.Send(new StopMoveTaskMessage(), "StopMoveMessage");
                        });
                        return;
                    }

                    MoveMessage message = new MoveMessage();
                    message.isCompleted = true;
                    message.IsRedirecting = "1";

                    // No redirect or stop message is sent until the app has finished initialising;
                    // the lock is freed all the same.
                    if (!App.AppInit)
                    {
                        App.SyncLock = false;
                    }
                    else
                    {
                        if (Device.OS == TargetPlatform.Android)
                        {
                            // On Android in the background, the move timer is stopped instead of
                            // navigating. Other platforms always redirect.
                            if (App.IsRunningOnBackground)
                            { 
                                //Stop Token swich timer...
                                App.SyncLock = false;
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
