/*
 * Supplies localized strings for editor menu commands from a resource set embedded in this
 * assembly under this class's full name. Each string property decodes a Base64 key with
 * TextDecoder and passes it, together with the static resourceCulture, to a single ResourceManager
 * that is created on first use. Because the manager and the culture are static, one Culture
 * assignment affects every property of this class. It does not affect IS_Canvas, which keeps its
 * own pair of fields.
 */
namespace Prism.Runtime.Common.Resources.Menus
{
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public class IS_QuestionComposition {
    
    /// <summary>
    /// Stays null until ResourceManager is first read, and only that getter assigns it.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;
    
    /// <summary>
    /// Stays null unless Culture is set, and GetString treats a null culture as the current UI
    /// culture.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    public IS_QuestionComposition() {}
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager {
        get {
            // Creating the manager here rather than in a static initializer means that loading
            // this class does no resource work until a string is actually needed.
            if (object.ReferenceEquals(resourceMan, null)) {
                // Passing this class's assembly makes the manager search that assembly's manifest
                // and its satellite assemblies for the named resources.
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Prism.Runtime.Common.Resources.Menus.IS_QuestionComposition", typeof(IS_QuestionComposition).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }
    
    public static string ByEditor_AddMeasuredValue {
        get {
            // Returns the text in the Culture language. When a localized entry is missing, it
            // falls back through parent cultures to the neutral resources, and a key that is
            // absent everywhere gives null.
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("QgB5AEUAZABpAHQAbwByAF8AQQBkAGQATQBlAGEAcwB1AHIAZQBkAFYAYQBsAHUAZQA="), resourceCulture);
        }
    }
    
    public static string ByEditor_RemoveMeasuredValue {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("QgB5AEUAZABpAHQAbwByAF8AUgBlAG0AbwB2AGUATQBlAGEAcwB1AHIAZQBkAFYAYQBsAHUAZQA="), resourceCulture);
        }
    }

    public static string FilterEditor_AddCriteria {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text(""), resourceCulture);
        }
    }
    
    public static string FilterEditor_AddCriteriaGroup {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text(""), resourceCulture);
        }
    }
    
    public static string FilterEditor_RemoveCriteria {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text(""), resourceCulture);
        }
    }
    
    public static string FilterEditor_RemoveCriteriaGroup {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text(""), resourceCulture);
        }
    }
    
    public static string MeasuredValue_AssignNewVariable {
        get {
            // As with the other properties, the key is decoded again on each access. Besides the
            // manager, this class keeps no decoded key or returned string.
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("TQBlAGEAcwB1AHIAZQBkAFYAYQBsAHUAZQBfAEEAcwBzAGkAZwBuAE4AZQB3AFYAYQByAGkAYQBiAGwAZQA="), resourceCulture);
        }
    }
    
    public static string MeasuredValue_AssignVariable {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text(""), resourceCulture);
        }
    }
    
    public static string MeasuredValue_EditVariable {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("TQBlAGEAcwB1AHIAZQBkAFYAYQBsAHUAZQBfAEUAZABpAHQAVgBhAHIAaQBhAGIAbABlAA=="), resourceCulture);
        }
    }
    
    public static string Parameter_AssignNewVariable {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("UABhAHIAYQBtAGUAdABlAHIAXwBBAHMAcwBpAGcAbgBOAGUAdwBWAGEAcgBpAGEAYgBsAGUA"), resourceCulture);
        }
    }
    
    public static string Parameter_AssignVariable {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("UABhAHIAYQBtAGUAdABlAHIAXwBBAHMAcwBpAGcAbgBWAGEAcgBpAGEAYgBsAGUA"), resourceCulture);
        }
    }

    public static string Parameter_EditVariable {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("UABhAHIAYQBtAGUAdABlAHIAXwBFAGQAaQB0AFYAYQByAGkAYQBiAGwAZQA="), resourceCulture);
        }
    }
    
    public static string Parameter_UnassignParameter {
        get {
            return ResourceManager.GetString(TextDecoder.DecodeBase64Text("UABhAHIAYQBtAGUAdABlAHIAXwBVAG4AYQBzAHMAaQBnAG4AUABhAHIAYQBtAGUAdABlAHIA"), resourceCulture);
        }
    }
}
}
