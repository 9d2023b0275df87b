/*
 * Code-behind for the article viewer; the constructor only builds the XAML layout of section and
 * article pickers above an embedded browser.
 */
using WelneZa.Controls;
using WelneZa.Models;
using WelneZa.Util;
using Microsoft.Win32;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;

namespace WelneZa.Components
{
    /// <summary>
    /// Interaction logic for ArticleBrowser.xaml
    /// </summary>
    public partial class ArticleBrowser : UserControl
    {
        public ArticleBrowser()
        {
            InitializeComponent();
        }
    }
}
