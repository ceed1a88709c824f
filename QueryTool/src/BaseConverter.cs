/*
 * Lets derived converters be written directly as XAML markup extensions by returning the converter
 * instance itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace QueryTool
{
    public abstract class BaseConverter : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
