/*
 * Replacement for the FirstFloor.ModernUI UI library, which no package registry serves: written from
 * the app's calls, with only the members it uses. The pages' xmlns names its controls and links.
 */

using System.Windows.Markup;

[assembly: XmlnsDefinition("http://firstfloorsoftware.com/ModernUI", "FirstFloor.ModernUI.Windows.Controls")]
[assembly: XmlnsDefinition("http://firstfloorsoftware.com/ModernUI", "FirstFloor.ModernUI.Presentation")]
