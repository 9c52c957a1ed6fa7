// The view models, settings and messages of the contact sync that AppDelegate uses: the contact
// load runs ContactLoadTask; the push and the background sync ask the server about the stored
// ContactSyncTokens (WSRecruitment.ContactSyncAfterToken).
using System;
using System.Threading;
using System.Threading.Tasks;
using Models;

namespace VelreRex.iOS
{
    public class AppBaseViewModel
    {
        public static AppBaseViewModel Locator { get; } = new AppBaseViewModel();
        public static UserSettings Settings { get; set; } = new UserSettings();
        public static ContactLoadService ContactLoadService { get; set; }
        public static bool ContactLoadRunning { get; set; }

        public MobileSyncStatusViewModel MobileSyncStatus { get; } = new MobileSyncStatusViewModel();
        public SyncAllContactViewModel SyncAllContact { get; } = new SyncAllContactViewModel();
    }

    public class UserSettings
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string AuthToken { get; set; }
    }

    public class MobileSyncStatusViewModel
    {
        public int ServerCount { get; set; }
        public bool OnPuching { get; set; }

        public Task<ResponseStatus> TryRunSyncPuch()
        {
            return AppBaseViewModel.Locator.SyncAllContact.SimplePush();
        }
    }

    public class SyncAllContactViewModel
    {
        public UserSettings Settings { get; set; }

        /// <summary>
        /// Asks the server for the result of the newest contact sync still unanswered; with none
        /// stored there is nothing to ask (Code 1).
        /// </summary>
        public async Task<ResponseStatus> SimplePush()
        {
            ResponseStatus result = new ResponseStatus { Code = 1 };
            foreach (ContactSyncToken token in ContactSyncToken.GetContactSyncTokens())
            {
                result = await global::Data.WSRecruitment.ContactSyncAfterToken(token.ContactToken);
            }
            return result;
        }
    }

    public class ContactLoadService
    {
        CancellationTokenSource cts;

        public ContactLoadService(UserSettings settings)
        {
            Settings = settings;
        }

        public UserSettings Settings { get; set; }
        public event EventHandler OnFinish;
        /// <summary>The number of contacts stored once the load has run.</summary>
        public event EventHandler<int> OnReceived;

        /// <summary>Runs the contact load until it ends or Cancel stops it; OnFinish follows either way.</summary>
        public async Task Run()
        {
            cts = new CancellationTokenSource();
            try
            {
                await new ContactLoadTask().RunTask(cts.Token);
                OnReceived?.Invoke(this, UserContacts.GetUserContactsCount());
            }
            catch (OperationCanceledException)
            {
            }
            OnFinish?.Invoke(this, EventArgs.Empty);
        }

        public void Cancel()
        {
            cts?.Cancel();
        }
    }

    public class notifyAppResultFinish
    {
    }

    public class notifyAppResultReceived
    {
        public notifyAppResultReceived(int count)
        {
            Count = count;
        }

        public int Count { get; }
    }
}
