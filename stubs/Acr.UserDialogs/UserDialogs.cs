// Stand-in for Acr.UserDialogs: the phone's dialogs. Each call writes one line to standard output;
// DatePrompt answers with the config's SelectedDate as if OK were pressed.
using System;
using Android.App;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public static void Init(Activity activity) { }

        public void ShowLoading(string title = null) { Console.WriteLine("[loading] " + title); }

        public void HideLoading() { Console.WriteLine("[loading hidden]"); }

        public void ShowSuccess(string message, int timeoutMillis = 2000) { Console.WriteLine("[success] " + message); }

        public void ShowError(string message, int timeoutMillis = 2000) { Console.WriteLine("[error] " + message); }

        /// <summary>
        /// Answers at once with Ok true and SelectedDate, or now if that is null, ignoring the
        /// limits and cancel; the real library shows a picker and waits for the user.
        /// </summary>
        public void DatePrompt(DatePromptConfig config)
        {
            var selectedDate = config.SelectedDate ?? DateTime.Now;
            Console.WriteLine("[date] " + config.Title + ": " + selectedDate.ToString("dd/MM/yyyy"));
            config.OnAction?.Invoke(new DatePromptResult(true, selectedDate));
        }
    }

    public class DatePromptConfig
    {
        public string Title { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
        public bool IsCancellable { get; set; }
        public DateTime? SelectedDate { get; set; }
        public DateTime? MinimumDate { get; set; }
        public DateTime? MaximumDate { get; set; }
        public Action<DatePromptResult> OnAction { get; set; }
    }

    public class DatePromptResult
    {
        public DatePromptResult(bool ok, DateTime selectedDate)
        {
            Ok = ok;
            SelectedDate = selectedDate;
        }

        public bool Ok { get; }
        public DateTime SelectedDate { get; }
    }
}
