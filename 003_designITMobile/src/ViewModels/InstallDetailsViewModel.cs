/*
 * Builds a titled list of install images at full size from a map of titles to image file names. It
 * carries its own property-change plumbing: SetProperty assigns and raises PropertyChanged every
 * time, without checking for an equal value. BuildGallery appends to the existing ItemsList in map
 * enumeration order. Each image gets its position as index and its map key as title.
 */
using designIT_Mobile.Helpers;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using designIT_Mobile.Models;
using System.ComponentModel;
using System.Threading.Tasks;
using designIT_Mobile.Services;
using CALSAVIKImagery;
using SkiaSharp;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace designIT_Mobile.ViewModels
{
    public class InstallDetailsViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copied to a local so that the null check and the call see the same delegate, even if
            // a handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));

            }
        }
        protected virtual void SetProperty<T>(ref T field, T value, [CallerMemberName]string propertyName = null)
        {

            field = value;

            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        private List<GalleryImage> items = new List<GalleryImage>();

        Dictionary<string, string> ImageList;
        public InstallDetailsViewModel(Dictionary<string, string> inImageList)
        {
            ImageList = inImageList;
        }
        public List<GalleryImage> ItemsList
        {
            get
            {
                return items;
            }
            set
            {
                // Assigning the same list instance is ignored, and no notification is raised for
                // it.
                if (items == value)
                    return;

                items = value;
                OnPropertyChanged("ItemsList");
            }
        }
        private ImageSource GetImageSource(string ImageName)
        {
            // Looks up the embedded resource under the CALSAVIKImagery.Images prefix, in the
            // assembly that contains Dummy.
            var assembly = typeof(Dummy).GetTypeInfo().Assembly;
            var _ImageSource = ImageSource.FromResource("CALSAVIKImagery.Images." + ImageName, assembly);
            return _ImageSource;
        }
        public async Task BuildGallery(double availwid, double availhgt)
        {
            try
            {
                byte[] imageAsBytes = null;
                int i = 0;
                foreach (KeyValuePair<string, string> item in ImageList)
                {
                    imageAsBytes = CALSAVIKImagery.CALSAVIKImagery.GetImageBytes(item.Value, Globals.CurrentJobElement.CurrentAnalysis.CountryNumber);
                    // A loop-local copy, so each stream lambda keeps the bytes of its own image
                    // while the outer variable changes on each pass.
                    byte[] streamBytes = imageAsBytes;
                    ImageSource imageSource = ImageSource.FromStream(() => new MemoryStream(streamBytes));

                    this.items.Add(new GalleryImage(i) { Source = imageSource, OrgImage = imageAsBytes, Title = item.Key });
                    i++;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        private Xamarin.Forms.Size GetImageSize(string ImageName)
        {
            // Asks the platform's IImageMetrics service for the image's size, by name.
            return DependencyService.Get<IImageMetrics>().GetImageMetric(ImageName);
        }

    }

}
