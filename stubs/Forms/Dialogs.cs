// Stand-in for the platform's dialogs: what the Forms platform does when a page sends
// Page.AlertSignalName, ActionSheetSignalName or PromptSignalName. Each dialog is printed and recorded,
// and answered on the main loop's next turn, as a user's tap would be: with the next queued answer, or
// else accept (an alert), the first option (an action sheet) or the text already in the field (a prompt).
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs
{
    /// <summary>A dialog the app showed, and the answer it got.</summary>
    public class Dialog
    {
        public string Kind { get; set; }
        public Page Page { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public IReadOnlyList<string> Buttons { get; set; }
        public string Answer { get; set; }

        public override string ToString() => $"{Kind}: {Title} | {Message} [{string.Join(" / ", Buttons)}] -> {Answer ?? "(cancelled)"}";
    }

    public static partial class FormsPlatform
    {
        static readonly object dialogSubscriber = new object();
        static bool dialogsSubscribed;

        /// <summary>Every dialog shown, in order.</summary>
        public static List<Dialog> Dialogs { get; } = new List<Dialog>();

        /// <summary>
        /// Answers for the next dialogs, in order: for an alert true/false or the button's text; for an
        /// action sheet the button's text; for a prompt the text typed (null cancels).
        /// </summary>
        public static Queue<object> Answers { get; } = new Queue<object>();

        static void SubscribeDialogs()
        {
            if (dialogsSubscribed) return;
            dialogsSubscribed = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(dialogSubscriber, Page.AlertSignalName, OnAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(dialogSubscriber, Page.ActionSheetSignalName, OnActionSheet);
            MessagingCenter.Subscribe<Page, PromptArguments>(dialogSubscriber, Page.PromptSignalName, OnPrompt);
        }

        static void OnAlert(Page page, AlertArguments a)
        {
            bool accept = TryNextAnswer(out object next) ? (next is bool b ? b : Equals(next, a.Accept)) : a.Accept != null;
            Show(new Dialog { Kind = "alert", Page = page, Title = a.Title, Message = a.Message, Buttons = Present(a.Accept, a.Cancel), Answer = accept ? a.Accept : a.Cancel }, () => a.SetResult(accept));
        }

        static void OnActionSheet(Page page, ActionSheetArguments a)
        {
            List<string> options = a.Buttons?.ToList() ?? new List<string>();
            string answer = TryNextAnswer(out object next) ? (string)next : options.FirstOrDefault() ?? a.Cancel;
            Show(new Dialog { Kind = "action sheet", Page = page, Title = a.Title, Buttons = options.Concat(Present(a.Destruction, a.Cancel)).ToList(), Answer = answer }, () => a.SetResult(answer));
        }

        static void OnPrompt(Page page, PromptArguments a)
        {
            string answer = TryNextAnswer(out object next) ? (string)next : a.InitialValue ?? string.Empty;
            Show(new Dialog { Kind = "prompt", Page = page, Title = a.Title, Message = a.Message, Buttons = Present(a.Accept, a.Cancel), Answer = answer }, () => a.SetResult(answer));
        }

        static IReadOnlyList<string> Present(params string[] buttons) => buttons.Where(b => b != null).ToList();

        static bool TryNextAnswer(out object answer)
        {
            lock (Answers)
            {
                bool any = Answers.Count > 0;
                answer = any ? Answers.Dequeue() : null;
                return any;
            }
        }

        static void Show(Dialog dialog, Action answer)
        {
            lock (Dialogs) Dialogs.Add(dialog);
            Console.WriteLine(dialog);
            MainLoop.Post(answer);
        }
    }
}
