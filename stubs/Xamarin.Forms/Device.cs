// Stand-in for Xamarin.Forms' Device, TargetIdiom and DependencyService, and for the platform part below
// them (PhonePlatform): one UI thread as on a phone, whose loop (UiLoop, also the SynchronizationContext)
// runs posted actions, timer ticks and async continuations between the phone's actions; the idiom, screen
// size, alerts and action sheets are the phone's to set and answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public enum TargetIdiom
    {
        Unsupported,
        Phone,
        Tablet,
        Desktop,
        TV,
        Watch
    }

    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string macOS = "macOS";
        public const string GTK = "GTK";

        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;
        public static string RuntimePlatform { get; set; } = Android;

        public static void BeginInvokeOnMainThread(Action action)
        {
            PhonePlatform.Loop.Post(action);
        }

        /// <summary>Calls callback every interval on the UI loop while it returns true.</summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            PhonePlatform.Loop.AddTimer(interval, callback);
        }

        /// <summary>Font sizes as Android gives them.</summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                default:
                    return targetElementType == typeof(Button) ? 14 : 14;
            }
        }

        public static double GetNamedSize(NamedSize size, Element targetElement)
        {
            return GetNamedSize(size, targetElement?.GetType());
        }

        public static void OpenUri(Uri uri)
        {
            PhonePlatform.OpenedUris.Add(uri);
            PhonePlatform.OpenUriHandler?.Invoke(uri);
        }
    }

    /// <summary>Registered implementations of the app's platform services.</summary>
    public static class DependencyService
    {
        private static readonly List<Type> sTypes = new List<Type>();
        private static readonly Dictionary<Type, Type> sMapped = new Dictionary<Type, Type>();
        private static readonly Dictionary<Type, object> sInstances = new Dictionary<Type, object>();

        public static void Register<T>() where T : class
        {
            if (!sTypes.Contains(typeof(T)))
                sTypes.Add(typeof(T));
        }

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            sMapped[typeof(T)] = typeof(TImpl);
        }

        /// <summary>The one instance of the implementation registered for T, or null.</summary>
        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            object o;
            if (fetchTarget == DependencyFetchTarget.GlobalInstance && sInstances.TryGetValue(typeof(T), out o))
                return (T)o;
            Type impl;
            if (!sMapped.TryGetValue(typeof(T), out impl))
                impl = sTypes.FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
            if (impl == null)
                return null;
            T made = (T)Activator.CreateInstance(impl);
            if (fetchTarget == DependencyFetchTarget.GlobalInstance)
                sInstances[typeof(T)] = made;
            return made;
        }
    }

    public enum DependencyFetchTarget
    {
        GlobalInstance,
        NewInstance
    }

    /// <summary>The phone's loop: posted actions and due timer ticks, run on the phone's thread by Pump.</summary>
    public sealed class UiLoop : SynchronizationContext
    {
        private sealed class Timer
        {
            internal TimeSpan Interval;
            internal DateTime Due;
            internal Func<bool> Callback;
        }

        private readonly Queue<Action> mQueue = new Queue<Action>();
        private readonly List<Timer> mTimers = new List<Timer>();
        private readonly object mLock = new object();

        public override void Post(SendOrPostCallback d, object state)
        {
            Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            d(state);
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        public void Post(Action action)
        {
            lock (mLock)
                mQueue.Enqueue(action);
        }

        internal void AddTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (mLock)
                mTimers.Add(new Timer { Interval = interval, Due = DateTime.UtcNow + interval, Callback = callback });
        }

        public int PendingTimers
        {
            get
            {
                lock (mLock)
                    return mTimers.Count;
            }
        }

        /// <summary>Runs everything posted and every due timer tick, until nothing is left to run now.</summary>
        public int Pump()
        {
            SynchronizationContext before = Current;
            SetSynchronizationContext(this);
            int ran = 0;
            try
            {
                while (true)
                {
                    Action next = null;
                    lock (mLock)
                    {
                        if (mQueue.Count > 0)
                            next = mQueue.Dequeue();
                        else
                        {
                            Timer due = mTimers.FirstOrDefault(t => t.Due <= DateTime.UtcNow);
                            if (due != null)
                            {
                                due.Due = DateTime.UtcNow + due.Interval;
                                next = () =>
                                {
                                    if (!due.Callback())
                                        lock (mLock)
                                            mTimers.Remove(due);
                                };
                            }
                        }
                    }
                    if (next == null)
                        break;
                    ran++;
                    try
                    {
                        next();
                    }
                    catch (Exception ex)
                    {
                        PhonePlatform.ReportException(ex);
                    }
                }
            }
            finally
            {
                SetSynchronizationContext(before);
            }
            return ran;
        }
    }

    /// <summary>A question shown to the user, answered by the phone.</summary>
    public sealed class PhoneDialog
    {
        internal TaskCompletionSource<string> Answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

        public Page Page { get; internal set; }
        public string Title { get; internal set; }
        public string Message { get; internal set; }
        /// <summary>The buttons in order, the cancel button last.</summary>
        public IReadOnlyList<string> Buttons { get; internal set; }
        public string Cancel { get; internal set; }
        public bool IsActionSheet { get; internal set; }
        /// <summary>A question answered with a line of text (a path, a name) rather than a button.</summary>
        public bool IsPrompt { get; internal set; }

        /// <summary>Answers with one of the buttons, or a prompt's text (null for cancel).</summary>
        public void Choose(string button)
        {
            Answer.TrySetResult(button);
        }
    }

    /// <summary>The platform's part, set and driven by the phone.</summary>
    public static class PhonePlatform
    {
        public static UiLoop Loop { get; } = new UiLoop();
        public static Size ScreenSize { get; set; } = new Size(360, 640);
        public static List<PhoneDialog> OpenDialogs { get; } = new List<PhoneDialog>();
        public static List<Uri> OpenedUris { get; } = new List<Uri>();
        public static Action<PhoneDialog> DialogShown { get; set; }
        public static Action<Uri> OpenUriHandler { get; set; }
        public static Action<Exception> UnhandledException { get; set; }

        internal static void ReportException(Exception ex)
        {
            if (UnhandledException == null)
                throw ex;
            UnhandledException(ex);
        }

        private static Task<string> Show(PhoneDialog dialog)
        {
            OpenDialogs.Add(dialog);
            DialogShown?.Invoke(dialog);
            return dialog.Answer.Task.ContinueWith(t =>
            {
                OpenDialogs.Remove(dialog);
                return t.Result;
            }, TaskContinuationOptions.ExecuteSynchronously);
        }

        internal static async Task<bool> ShowAlert(Page page, string title, string message, string accept, string cancel)
        {
            List<string> buttons = new List<string>();
            if (accept != null)
                buttons.Add(accept);
            if (cancel != null)
                buttons.Add(cancel);
            string answer = await Show(new PhoneDialog { Page = page, Title = title, Message = message, Buttons = buttons, Cancel = cancel });
            return accept != null && answer == accept;
        }

        internal static Task<string> ShowActionSheet(Page page, string title, string cancel, string destruction, string[] buttons)
        {
            List<string> all = new List<string>();
            if (destruction != null)
                all.Add(destruction);
            if (buttons != null)
                all.AddRange(buttons.Where(b => b != null));
            if (cancel != null)
                all.Add(cancel);
            return Show(new PhoneDialog { Page = page, Title = title, Buttons = all, Cancel = cancel, IsActionSheet = true });
        }

        /// <summary>
        /// Asks the user for a line of text, as the platform's own dialogs do (a file chooser, a save-as box):
        /// the answer is the text, or null when the user cancels.
        /// </summary>
        public static Task<string> ShowPrompt(string title, string message)
        {
            return Show(new PhoneDialog { Title = title, Message = message, Buttons = new List<string>(), IsPrompt = true });
        }
    }
}
