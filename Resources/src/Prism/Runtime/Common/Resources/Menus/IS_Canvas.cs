/*
 * Supplies localized menu strings from a resource set that is embedded in this assembly under this
 * class's full name. Each string property decodes a Base64 lookup key with TextDecoder. It then
 * asks the shared, lazily built ResourceManager for that key in the culture held by Culture.
 * Setting Culture therefore changes the language of all later lookups from this class, and leaving
 * it null uses the current UI culture.
 */
namespace Prism.Runtime.Common.Resources.Menus
{
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public class IS_Canvas {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    /// <summary>
    /// All members are static, so an instance made through this public constructor carries no state
    /// of its own.
    /// </summary>
    public IS_Canvas() {}
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager {
        get {
            // The manager is built on first use and cached in resourceMan, so later calls reuse
            // the same instance and any resource sets it has already loaded.
            if (object.ReferenceEquals(resourceMan, null)) {
                // The base name must match the embedded resource's full name. The constructor does
                // not check this, so a mismatch only shows up later, as
                // MissingManifestResourceException when a string is requested.
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Prism.Runtime.Common.Resources.Menus.IS_Canvas", typeof(IS_Canvas).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
    
    /// <summary>
    /// Shared by every string property below. It starts as null because the field is never
    /// initialized, and GetString then falls back to the thread's CurrentUICulture.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }
    
    public static string InsertSlicerItems {
        get {
            // The key is decoded again on every call before the lookup. GetString returns null
            // when no resource has that key, and malformed Base64 would throw FormatException
            // before the lookup is reached.
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("SQBuAHMAZQByAHQAUwBsAGkAYwBlAHIASQB0AGUAbQBzAA=="), resourceCulture);
        }
    }
    
    public static string InsertWidgetItems {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("SQBuAHMAZQByAHQAVwBpAGQAZwBlAHQASQB0AGUAbQBzAA=="), resourceCulture);
        }
    }
    
    public static string PageSize {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text(""), resourceCulture);
        }
    }

    public static string PageSize_Tooltip {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text(""), resourceCulture);
        }
    }

    public static string Paste {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text(""), resourceCulture);
        }
    }
    
    public static string Paste_Tooltip {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("UABhAHMAdABlAF8AVABvAG8AbAB0AGkAcAA="), resourceCulture);
        }
    }
    
    public static string Preferences {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("UAByAGUAZgBlAHIAZQBuAGMAZQBzAA=="), resourceCulture);
        }
    }

    public static string SelectAll {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text(""), resourceCulture);
        }
    }

    public static string SelectAll_Tooltip {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text(""), resourceCulture);
        }
    }

    public static string Snap {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("UwBuAGEAcAA="), resourceCulture);
        }
    }

    public static string Snap_Tooltip {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text(""), resourceCulture);
        }
    }
}
}
