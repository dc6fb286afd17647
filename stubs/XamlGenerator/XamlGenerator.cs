// Stand-in for the Xamarin.Forms build's XAML code generation: for each .xaml given as AdditionalFiles whose
// x:Class is declared in the compilation (its code-behind), emits the partial class with a field per x:Name
// (typed from the element's XML namespace) and an InitializeComponent that loads the embedded XAML at run
// time and looks the named elements up.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;

namespace XamlGenerator
{
    [Generator(LanguageNames.CSharp)]
    public sealed class XamlInitializeComponentGenerator : IIncrementalGenerator
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        private const string Forms = "http://xamarin.com/schemas/2014/forms";

        private static readonly DiagnosticDescriptor BadXaml = new DiagnosticDescriptor("XAMLGEN001", "XAML could not be read",
            "{0}: {1}", "XamlGenerator", DiagnosticSeverity.Warning, true);

        /// <summary>What one .xaml file declares: its class and its named elements.</summary>
        private sealed class XamlInfo
        {
            public string Path;
            public string ClassName;
            public List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
            public string Error;
        }

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            IncrementalValuesProvider<XamlInfo> files = context.AdditionalTextsProvider
                .Where(t => t.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
                .Select((t, ct) => Read(t.Path, t.GetText(ct)?.ToString()));
            IncrementalValuesProvider<(XamlInfo Left, Compilation Right)> withCompilation = files.Combine(context.CompilationProvider);
            context.RegisterSourceOutput(withCompilation, (spc, pair) => Emit(spc, pair.Left, pair.Right));
        }

        private static XamlInfo Read(string path, string text)
        {
            XamlInfo info = new XamlInfo { Path = path };
            if (text == null)
            {
                info.Error = "empty file";
                return info;
            }
            try
            {
                XElement root = XDocument.Parse(text).Root;
                info.ClassName = (string)root.Attribute(X + "Class");
                CollectNames(root, root, info);
            }
            catch (XmlException ex)
            {
                info.Error = ex.Message;
            }
            return info;
        }

        /// <summary>Named elements outside templates (names inside a DataTemplate belong to each copy made).</summary>
        private static void CollectNames(XElement root, XElement el, XamlInfo info)
        {
            foreach (XElement child in el.Elements())
            {
                if (child.Name.LocalName == "DataTemplate" || child.Name.LocalName == "ControlTemplate")
                    continue;
                string name = (string)child.Attribute(X + "Name");
                string type = name != null ? ClrTypeName(child) : null;
                if (type != null)
                    info.Fields.Add(new KeyValuePair<string, string>(name, type));
                CollectNames(root, child, info);
            }
        }

        /// <summary>The default xmlns maps to Xamarin.Forms; a clr-namespace:Foo[;assembly=Bar] prefix to Foo.</summary>
        private static string ClrTypeName(XElement el)
        {
            string uri = el.Name.NamespaceName;
            string local = el.Name.LocalName;
            if (local.Contains("."))
                return null;
            if (uri == Forms)
                return "global::Xamarin.Forms." + local;
            if (uri.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                string ns = uri.Substring("clr-namespace:".Length);
                int semi = ns.IndexOf(';');
                if (semi >= 0)
                    ns = ns.Substring(0, semi);
                return "global::" + ns + "." + local;
            }
            return null;
        }

        private static void Emit(SourceProductionContext spc, XamlInfo info, Compilation compilation)
        {
            if (info.Error != null)
            {
                spc.ReportDiagnostic(Diagnostic.Create(BadXaml, Location.None, info.Path, info.Error));
                return;
            }
            if (string.IsNullOrEmpty(info.ClassName))
                return;
            // Only classes whose code-behind is compiled get their half.
            INamedTypeSymbol cls = compilation.GetTypeByMetadataName(info.ClassName);
            if (cls == null)
                return;
            int dot = info.ClassName.LastIndexOf('.');
            string ns = dot > 0 ? info.ClassName.Substring(0, dot) : null;
            string name = info.ClassName.Substring(dot + 1);
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("// <auto-generated>Made by XamlGenerator from " + System.IO.Path.GetFileName(info.Path) + "</auto-generated>");
            if (ns != null)
                sb.AppendLine("namespace " + ns).AppendLine("{");
            sb.AppendLine("    partial class " + name).AppendLine("    {");
            foreach (KeyValuePair<string, string> f in info.Fields)
                sb.AppendLine("        [global::System.CodeDom.Compiler.GeneratedCode(\"XamlGenerator\", \"1.0\")]")
                  .AppendLine("        private " + f.Value + " " + f.Key + ";");
            sb.AppendLine("        [global::System.CodeDom.Compiler.GeneratedCode(\"XamlGenerator\", \"1.0\")]");
            sb.AppendLine("        private void InitializeComponent()").AppendLine("        {");
            sb.AppendLine("            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::" + info.ClassName + "));");
            foreach (KeyValuePair<string, string> f in info.Fields)
                sb.AppendLine("            " + f.Key + " = global::Xamarin.Forms.NameScopeExtensions.FindByName<" + f.Value + ">(this, \"" + f.Key + "\");");
            sb.AppendLine("        }").AppendLine("    }");
            if (ns != null)
                sb.AppendLine("}");
            spc.AddSource(info.ClassName + ".xaml.g.cs", SourceText.From(sb.ToString(), Encoding.UTF8));
        }
    }
}
