using System;

#pragma warning disable 1591
namespace ZALNERO.Common.AudiometerCore.Annotations
{
    /// <summary>
    /// Indicates that the value of the marked element could be <c>null</c> sometimes,
    /// so the check for <c>null</c> is necessary before its usage
    /// </summary>
    [AttributeUsage(
    AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
    AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface |
    AttributeTargets.Delegate | AttributeTargets.GenericParameter)]
    public sealed class CanBeNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that the value of the marked element could never be <c>null</c>
    /// </summary>
    [AttributeUsage(
    AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
    AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface |
    AttributeTargets.Delegate | AttributeTargets.GenericParameter)]
    public sealed class NotNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that the items of the marked collection are never <c>null</c>
    /// </summary>
    [AttributeUsage(
    AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
    AttributeTargets.Field | AttributeTargets.Delegate)]
    public sealed class ItemNotNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that the items of the marked collection may be <c>null</c>
    /// </summary>
    [AttributeUsage(
    AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
    AttributeTargets.Field | AttributeTargets.Delegate)]
    public sealed class ItemCanBeNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that the marked parameter is a message template where placeholders are to be replaced by actual arguments
    /// </summary>
    /// <example>
    /// <code>
    /// [StringFormatMethod("message")]
    /// void ShowError(string message, params object[] args) { /* do something */ }
    /// 
    /// void Foo() {
    ///   ShowError("Failed: {0}"); // Warning: Non-existing argument in format string
    /// }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method |
                    AttributeTargets.Property | AttributeTargets.Delegate)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <param name="formatParameterName">
        /// Specifies which parameter of an annotated method should be treated as format-string
        /// </param>
        public StringFormatMethodAttribute([NotNull] string formatParameterName)
        {
            // Stored exactly as given; the NotNull mark is not checked at run time, so a null
            // argument is kept.
            FormatParameterName = formatParameterName;
        }

        /// <summary>
        /// Holds the parameter name, for example "message" in the ShowError example; the private
        /// setter means it is fixed after construction.
        /// </summary>
        [NotNull]
        public string FormatParameterName { get; private set; }
    }

    /// <summary>
    /// Names the type whose members supply the allowed values for the marked element.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class ValueProviderAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple lets one element carry several of these, each naming a different type.
        /// </summary>
        public ValueProviderAttribute([NotNull] string name)
        {
            // As with FormatParameterName, the name is stored unchecked despite the NotNull mark,
            // so a null is kept.
            Name = name;
        }

        /// <summary>
        /// Name of the type providing the values.
        /// </summary>
        [NotNull]
        public string Name { get; private set; }
    }

    /// <summary>
    /// Indicates that the function argument should be a string literal and match one
    /// of the parameters of the caller function. For example, ReSharper annotates
    /// the parameter of <see cref="System.ArgumentNullException"/>.
    /// <example>
    /// <code>
    /// void Foo(string param) {
    ///   if (param == null)
    ///     throw new ArgumentNullException("par"); // Warning: Cannot resolve symbol
    /// }
    /// </code>
    /// </example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InvokerParameterNameAttribute : Attribute { }

    /// <summary>
    /// Marks the method that raises PropertyChanged for the property named by its argument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute { }
}
