/*
 * Attribute holding data for an inline icon button: an icon name with an optional bundle, an
 * action string, a tooltip and a ShowIf string. Conditional("UNITY_EDITOR") drops its uses from
 * builds where that symbol is undefined.
 */
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using System;
using System.Diagnostics;

namespace Fragment.Extensions.OdinExtensions
{
    [AttributeUsage(AttributeTargets.All)]
    [Conditional("UNITY_EDITOR")]
    public class InlineIconButtonAttribute : Attribute
    {
        /// <summary>
        /// Null when built with the name-only constructor; set by the other two constructors.
        /// </summary>
        public EditorIconsBundle? Bundle;
        public string             IconName;
        public string             Action;
        public string             Tooltip;
        /// <summary>
        /// No constructor takes this value; it can only be set as a named argument.
        /// </summary>
        public string             ShowIf;
        
        /// <summary>
        /// Chains to the name-only constructor first, then fills in the bundle.
        /// </summary>
        public InlineIconButtonAttribute(EditorIconsBundle bundle, string iconName, string action, string tooltip = "") : this(iconName, action, tooltip)
        {
            Bundle = bundle;
        }

        public InlineIconButtonAttribute(string iconName, string action, string tooltip = "")
        {
            Action   = action;
            IconName = iconName;
            Tooltip  = tooltip;
        }

        /// <summary>
        /// The enum value's name becomes the icon name, paired with the FontAwesome bundle.
        /// </summary>
        public InlineIconButtonAttribute(FontAwesomeEditorIconType iconType, string action, string tooltip = "") : this(EditorIconsBundle.FontAwesome, iconType.ToString(), action, tooltip)
        {
        }
    }
}
