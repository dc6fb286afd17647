/*
 * Builds a gallery of resized install images from a map of image file names and shows a preview of
 * one when asked. BuildGallery reads each image's bytes for the current analysis's country and
 * scales them through the platform resize service to fit a 400 by 300 box. It appends each result
 * to Images together with its enumeration index. PreviewImageCommand takes that index back, finds
 * the same entry in the map and loads the embedded resource of that name into PreviewImage. An
 * index shown by a gallery item only means something once BuildGallery has run.
 */
using designIT_Mobile.Helpers;
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using System.Windows.Input;
using designIT_Mobile.Models;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Internals;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using CALSAVIKImagery;
using System.Threading.Tasks;
using System.IO;
using designIT_Mobile.Services;

namespace designIT_Mobile.ViewModels
{
    public class DetailViewModel : BaseViewModel
    {
        private ICommand _previewImageCommand;
        private ImageSource _previewImage;
        /// <summary>
        /// Values are the image file names used for loading, and the dictionary's enumeration order
        /// fixes each image's gallery index.
        /// </summary>
        Dictionary<string, string> ImageList;
        ObservableCollection<GalleryImage> _images = new ObservableCollection<GalleryImage>();
        public DetailViewModel(Dictionary<string, string> inImageList) 
        {
            ImageList = inImageList;
        }

        public ObservableCollection<GalleryImage> Images
        {
            get
            {
                return _images;
            }
        }

        public ImageSource PreviewImage
        {
            get { return _previewImage; }
            set { SetProperty(ref _previewImage, value); }
        }
        public async Task BuildGallery()
        {
            try
            {
                byte[] imageAsBytes = null;
                ObservableCollection<GalleryImage> mImages = new ObservableCollection<GalleryImage>();
                double mMaxWidth = 400;
                double mMaxHeight = 300;
                double xx = 1;
                Xamarin.Forms.Size mSize;
                int i = 0;
                foreach (KeyValuePair<string, string> item in ImageList)
                {
                    imageAsBytes = CALSAVIKImagery.CALSAVIKImagery.GetImageBytes(item.Value, Globals.CurrentJobElement.CurrentAnalysis.CountryNumber);

                    var mResize = DependencyService.Get<IImageResize>();
                    mSize = this.GetImageSize(item.Value);
                    // Landscape images are fitted to the 400 width and others to the 300 height,
                    // keeping the aspect ratio. For example, 800x600 gives a factor of 0.5 and a
                    // size of 400x300, while 600x800 gives 0.375 and 225x300.
                    if (mSize.Width > mSize.Height)
                        xx = mMaxWidth / mSize.Width;
                    else
                        xx = mMaxHeight / mSize.Height;
                    imageAsBytes = mResize.ResizeImage(imageAsBytes, (float)(mSize.Width * xx ), (float)(mSize.Height * xx) );
                    // Copied into a variable declared inside the loop so that each stream lambda
                    // captures its own array. imageAsBytes lives outside the loop, so every lambda
                    // would otherwise see its last value.
                    byte[] mImageBytes = imageAsBytes;
                    ImageSource imageSource = ImageSource.FromStream(() => new MemoryStream(mImageBytes));
                    // The index i matches this entry's position in ImageList, and
                    // PreviewImageCommand relies on that when it maps an index back to a file
                    // name.
                    this._images.Add(new GalleryImage(i) { Source = imageSource, OrgImage = imageAsBytes });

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
            return DependencyService.Get<IImageMetrics>().GetImageMetric(ImageName);
        }
        public ICommand PreviewImageCommand
        {
            get
            {
                try
                {
                    return _previewImageCommand ??
                        new Command<int>(index =>
                        {
                            // A negative index means nothing is selected, and the current preview
                            // is left as it is.
                            if (index >= 0)
                            {
                                // The preview comes from the embedded resource, not from the
                                // resized bytes held by the gallery item.
                                PreviewImage = GetImageSource(ImageList.Values.ElementAt(index));
                            }
                        }
                        );
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        private ImageSource GetImageSource(string ImageName)
        {
            // Resources are looked up in the assembly that contains Dummy, under the
            // CALSAVIKImagery.Images prefix.
            var assembly = typeof(Dummy).GetTypeInfo().Assembly;

            var _ImageSource = ImageSource.FromResource("CALSAVIKImagery.Images." + ImageName, assembly);
            return _ImageSource;
        }

    }
}
