/*
 * Plain menu entry pairing display text with a screen name.
 */
namespace designIT_Mobile.Models
{
    public class DITMenuItem
    {
        public string Text { get; set; }
        public string Screen { get; set; }
        
        public DITMenuItem()
        {
        }
    }
}
