/*
 * Shows a web page in an embedded browser. Its address comes from the DataContext's public Url
 * property, read by reflection whenever the DataContext changes.
 */
using System;
using System.Windows;

namespace Torderel.Unternehmen.PaymentProvider
{
    /// <summary>
    /// Interaction logic for InfoWindow.xaml
    /// </summary>
    public partial class InfoWindow : System.Windows.Window
    {
        public InfoWindow()
        {
            InitializeComponent();
            this.DataContextChanged += (sender, e) =>
                             {
                                 // The DataContext must be non-null and have a non-null Url value
                                 // that forms an absolute URI; otherwise this line throws.
                                 this.webBrowser.Source =
                                         new Uri
                                                 (this.DataContext.GetType().GetProperty("Url").GetValue(this.DataContext,
                                                                                                         null).ToString());
                             };
        }
    }
}
