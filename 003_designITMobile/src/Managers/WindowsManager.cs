using System;
using System.Collections.Generic;
using galriTia;
using solsaFen;
using solsaFen.chhLoads;
using chhNS_CHHImagery;
using Xamarin.Forms;
using solsaFen.Members;
using designIT_Mobile.Managers;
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

        public T Value { get; private set; }
    }

    public class SpanSupportEventArgs : EventArgs
    {
        public chhCS_SpanSupportCollection SpanSuppColl { get; set; }
        public byte[] SpanSupportImage { get; set; }

        public SpanSupportEventArgs(chhCS_SpanSupportCollection inSpanSuppColl, byte[] inSpanSuppImg)
        {
            SpanSuppColl = inSpanSuppColl;
            SpanSupportImage = inSpanSuppImg;
        }

    }

    public class ImageClickedEventArgs : EventArgs
    {
        public chhSCR_InputField InptField { get; set; }

        public chhSCR_DisplayAction AltDisplyActn { get; set; }

        public string Caption { get; set; }

        public ImageClickedEventArgs(chhSCR_InputField inptfield, chhSCR_DisplayAction displyactn, string caption)
        {
            InptField = inptfield;
            AltDisplyActn = displyactn;
            Caption = caption;
        }
    }

    public class LoadsEventArgs : EventArgs
    {
        public chhAllLoads AllLoads { get; set; }

        public LoadsEventArgs(chhAllLoads allloads)
        {
            AllLoads = allloads;
        }
    }

    public class UserComboEntryEventArgs : EventArgs
    {
        public designIT_Mobile.CustomControls.chhPicker thePicker { get; set; }
        public string ValueEntered { get; set; }

        public UserComboEntryEventArgs(designIT_Mobile.CustomControls.chhPicker chhpicker, string valueentered)
        {
            thePicker = chhpicker;
            ValueEntered = valueentered;
        }
    }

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
            handler?.Invoke(sender, new EventArgs<T>(value));
        }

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
        public string SavedJson
        {
            set { mSavedJson = value; }
        }

        public chhCS_Analysis CurrentAnalysis { get; set; }
        public chhCS_Job CurrentJob1 { get; set; } 
        public string FilePath { get; set; }
        public string FileName { get; set; }

        public Boolean Dirty()
        {
            if (Newtonsoft.Json.Linq.JObject.FromObject(Globals.CurrentJobElement.CurrentJob1).ToString() != mSavedJson)
                return true;
            else
                return false;
        }

        private string mSavedJson = "";
    }

}
