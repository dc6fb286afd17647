/*
 * Literature entry pairing display text with a PDF name and path.
 */
namespace designIT_Mobile.Models
{
    public class LiteratureItem
    {
        public string Text { get; set; }
        public string PDF { get; set; }
        public string PDFPath { get; set; }
    }
}
