/*
 * Supplies small helpers that pages of the mobile app share. These are a typed wrapper over
 * BindableObject.GetValue, and event-argument classes that carry calculation objects, images,
 * picker input and settings choices. Extension methods raise events without a separate null check
 * at the call site. JobElement groups the analysis, job and file location of an open job. It
 * detects unsaved changes by comparing a fresh JSON serialisation of the global current job with
 * the last saved JSON text.
 */
using System;
using System.Collections.Generic;
using galriTia;
using solsaFen;
using solsaFen.calsavikLoads;
using Xamarin.Forms;
using solsaFen.Members;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using designIT_Mobile.Helpers;
using solsaFen.Parameters;

namespace designIT_Mobile
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "<Pending>")]
    public static class BindableObjectExtensions
    {
        public static T GetValue<T>(this BindableObject bindableObject, BindableProperty property)
        {
            // The untyped result is cast to T, so a mismatched type throws InvalidCastException,
            // and a null value also throws when T is a value type.
            return (T)bindableObject.GetValue(property);
        }
    }

    public class EventArgs<T> : EventArgs
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "<Pending>")]
        public EventArgs(T value)
        {
            Value = value;
        }

        /// <summary>
        /// Set only by the constructor, so handlers can read the value but not replace it.
        /// </summary>
        public T Value { get; private set; }
    }

    public class SpanSupportEventArgs : EventArgs
    {
        public calsavikCS_SpanSupportCollection SpanSuppColl { get; set; }
        public byte[] SpanSupportImage { get; set; }

        public SpanSupportEventArgs(calsavikCS_SpanSupportCollection inSpanSuppColl, byte[] inSpanSuppImg)
        {
            SpanSuppColl = inSpanSuppColl;
            SpanSupportImage = inSpanSuppImg;
        }

    }

    public class ImageClickedEventArgs : EventArgs
    {
        public calsavikSCR_InputField InptField { get; set; }

        public calsavikSCR_DisplayAction AltDisplyActn { get; set; }

        public string Caption { get; set; }

        public ImageClickedEventArgs(calsavikSCR_InputField inptfield, calsavikSCR_DisplayAction displyactn, string caption)
        {
            InptField = inptfield;
            AltDisplyActn = displyactn;
            Caption = caption;
        }
    }

    public class LoadsEventArgs : EventArgs
    {
        public calsavikAllLoads AllLoads { get; set; }

        public LoadsEventArgs(calsavikAllLoads allloads)
        {
            AllLoads = allloads;
        }
    }

    public class UserComboEntryEventArgs : EventArgs
    {
        public designIT_Mobile.CustomControls.calsavikPicker thePicker { get; set; }
        public string ValueEntered { get; set; }

        public UserComboEntryEventArgs(designIT_Mobile.CustomControls.calsavikPicker chhpicker, string valueentered)
        {
            thePicker = chhpicker;
            ValueEntered = valueentered;
        }
    }

    /// <summary>
    /// Carries whether the user accepted the temporary settings together with a string-keyed
    /// snapshot of values from before the change.
    /// </summary>
    public class TempSettingsEventArgs : EventArgs
    {
        public Boolean AcceptClicked;
        public Dictionary<string, string> PriorValues;

        public TempSettingsEventArgs(Boolean inAcceptClicked, Dictionary<string, string> inPriorValues)
        {
            AcceptClicked = inAcceptClicked;
            PriorValues = inPriorValues;
        }
    }

    public static class EventExtensions
    {
        public static void Invoke<T>(this EventHandler<EventArgs<T>> handler, object sender, T value)
        {
            // Wraps value in a new EventArgs<T> on each call; with no subscribers the
            // null-conditional makes the call do nothing.
            handler?.Invoke(sender, new EventArgs<T>(value));
        }

        /// <summary>
        /// Reports whether any handler was attached. A null handler returns false without raising
        /// anything; otherwise args are passed through unchanged and true is returned.
        /// </summary>
        public static Boolean TryInvoke<T>(this EventHandler<T> handler, object sender, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler?.Invoke(sender, args);
                return true;
            }
            else
                return false;
        }

    }

    public class JobElement
    {
        /// <summary>
        /// Write-only: Dirty reports changes relative to whatever text was last assigned here.
        /// </summary>
        public string SavedJson
        {
            set { mSavedJson = value; }
        }

        public calsavikCS_Analysis CurrentAnalysis { get; set; }
        public calsavikCS_Job CurrentJob { get; set; } 
        public string FilePath { get; set; }
        public string FileName { get; set; }

        public Boolean Dirty()
        {
            // Serialises the job of Globals.CurrentJobElement rather than this instance's
            // CurrentJob, then compares exact text from JObject.ToString(). SavedJson therefore
            // has to be produced the same way for an unchanged job to compare equal.
            if (Newtonsoft.Json.Linq.JObject.FromObject(Globals.CurrentJobElement.CurrentJob).ToString() != mSavedJson)
                return true;
            else
                return false;
        }

        private string mSavedJson = "";
    }

}
