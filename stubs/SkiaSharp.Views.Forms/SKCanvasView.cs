// Stand-in for SkiaSharp.Views.Forms' SKCanvasView and SKPaintSurfaceEventArgs: a view that, when invalidated
// or resized, paints through its PaintSurface handlers onto a real SkiaSharp surface of its size, and keeps
// the last picture as PNG bytes.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; private set; }
        public SKImageInfo Info { get; private set; }
    }

    public class SKCanvasView : View
    {
        private bool mPaintPosted;

        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public bool IgnorePixelScaling { get; set; }

        /// <summary>The size of the last surface painted.</summary>
        public SKSize CanvasSize { get; private set; }

        /// <summary>The last picture painted, as PNG.</summary>
        public byte[] LastPicture { get; private set; }

        /// <summary>Asks for a repaint, made on the UI loop.</summary>
        public void InvalidateSurface()
        {
            if (mPaintPosted)
                return;
            mPaintPosted = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                mPaintPosted = false;
                Paint();
            });
        }

        /// <summary>Paints now onto a surface of the view's size (at least 1 x 1).</summary>
        public void Paint()
        {
            int w = Math.Max(1, (int)Math.Round(Width));
            int h = Math.Max(1, (int)Math.Round(Height));
            SKImageInfo info = new SKImageInfo(w, h, SKColorType.Rgba8888, SKAlphaType.Premul);
            using (SKSurface surface = SKSurface.Create(info))
            {
                surface.Canvas.Clear(SKColors.Transparent);
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();
                CanvasSize = new SKSize(w, h);
                using (SKImage image = surface.Snapshot())
                using (SKData png = image.Encode(SKEncodedImageFormat.Png, 100))
                    LastPicture = png.ToArray();
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }

        public override Size Measure(double widthConstraint, double heightConstraint)
        {
            Size s = base.Measure(widthConstraint, heightConstraint);
            return new Size(s.Width, HeightRequest >= 0 ? HeightRequest : 200);
        }
    }
}
