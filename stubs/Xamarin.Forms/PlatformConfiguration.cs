// Stand-in for Xamarin.Forms' platform-specifics: Element.On<Platform>(), iOS safe-area settings on a page and
// Android's mixed-content mode on a web view. They hold the values set; nothing on this machine reads them.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public interface IConfigPlatform
    {
    }

    public interface IPlatformElementConfiguration<out TPlatform, out TElement> where TPlatform : IConfigPlatform where TElement : Element
    {
        TElement Element { get; }
    }

    public interface IElementConfiguration<out TElement> where TElement : Element
    {
        IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform;
    }

    internal sealed class PlatformConfiguration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
        internal PlatformConfiguration(TElement element)
        {
            Element = element;
        }

        public TElement Element { get; private set; }
    }

    internal sealed class PlatformConfigurationRegistry<TElement> where TElement : Element
    {
        private readonly TElement mElement;
        private readonly Dictionary<Type, object> mConfigs = new Dictionary<Type, object>();

        internal PlatformConfigurationRegistry(TElement element)
        {
            mElement = element;
        }

        internal IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform
        {
            object c;
            if (!mConfigs.TryGetValue(typeof(T), out c))
                mConfigs[typeof(T)] = c = new PlatformConfiguration<T, TElement>(mElement);
            return (IPlatformElementConfiguration<T, TElement>)c;
        }
    }

    public partial class WebView : IElementConfiguration<WebView>
    {
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class iOS : IConfigPlatform
    {
    }

    public sealed class Android : IConfigPlatform
    {
    }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    using FormsPage = Xamarin.Forms.Page;

    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.Create("UseSafeArea", typeof(bool), typeof(Page), false);
        public static readonly BindableProperty SafeAreaInsetsProperty = BindableProperty.Create("SafeAreaInsets", typeof(Thickness), typeof(Page), default(Thickness));

        public static IPlatformElementConfiguration<iOS, FormsPage> SetUseSafeArea(this IPlatformElementConfiguration<iOS, FormsPage> config, bool value)
        {
            config.Element.SetValue(UseSafeAreaProperty, value);
            return config;
        }

        public static bool UsingSafeArea(this IPlatformElementConfiguration<iOS, FormsPage> config)
        {
            return (bool)config.Element.GetValue(UseSafeAreaProperty);
        }

        /// <summary>The insets the device keeps clear; none on this phone.</summary>
        public static Thickness SafeAreaInsets(this IPlatformElementConfiguration<iOS, FormsPage> config)
        {
            return (Thickness)config.Element.GetValue(SafeAreaInsetsProperty);
        }
    }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    using FormsWebView = Xamarin.Forms.WebView;

    public enum MixedContentHandling
    {
        AlwaysAllow = 0,
        NeverAllow = 1,
        CompatibilityMode = 2
    }

    public static class WebView
    {
        public static readonly BindableProperty MixedContentModeProperty = BindableProperty.Create("MixedContentMode", typeof(MixedContentHandling), typeof(WebView), MixedContentHandling.NeverAllow);

        /// <summary>
        /// This is a plain static method that returns nothing. In Xamarin.Forms, it is an extension
        /// on the configuration that returns the configuration, so calls can be chained after
        /// On&lt;Android&gt;().
        /// </summary>
        public static void SetMixedContentMode(IPlatformElementConfiguration<Android, FormsWebView> config, MixedContentHandling value)
        {
            config.Element.SetValue(MixedContentModeProperty, value);
        }

        public static MixedContentHandling GetMixedContentMode(IPlatformElementConfiguration<Android, FormsWebView> config)
        {
            return (MixedContentHandling)config.Element.GetValue(MixedContentModeProperty);
        }
    }
}

namespace Xamarin.Forms.Internals
{
    /// <summary>The names given by x:Name in one XAML file.</summary>
    public sealed class NameScope
    {
        private readonly Dictionary<string, object> mNames = new Dictionary<string, object>();

        /// <summary>
        /// A name registered twice overwrites the earlier element here. Xamarin.Forms throws an
        /// ArgumentException for a duplicate name.
        /// </summary>
        public void RegisterName(string name, object scopedElement)
        {
            mNames[name] = scopedElement;
        }

        public object FindByName(string name)
        {
            object o;
            return mNames.TryGetValue(name, out o) ? o : null;
        }

        public static void SetNameScope(Element element, NameScope scope)
        {
            element.mNameScope = scope;
        }

        public static NameScope GetNameScope(Element element)
        {
            return element.mNameScope;
        }
    }
}
