/*
 * Observable gallery entry with a title, an index set by the constructor, a display ImageSource
 * and raw bytes in OrgImage.
 */
using designIT_Mobile.Helpers;
using Xamarin.Forms;

namespace designIT_Mobile.Models
{
    public class GalleryImage : ObservableObject
    {
        public string Title { get; set; }

        public GalleryImage(int Index)
        {
            ImageIndex = Index;
        }
        public int ImageIndex { get; set; }
        public ImageSource Source { get; set; }
        public byte[] OrgImage { get; set; }
    }
}
