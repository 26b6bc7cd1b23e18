/*
 * Exercises two forms of the BEDI component through the visible WinForms UI. The proxy login test
 * checks that accepted values reach the current user's registry key. It also checks that a second
 * dialog reads those values back and that a right click on a field removes its stored value. The
 * report test fills FormProtokoll with a fixed transfer, checks the shown text, and saves it
 * through the modal save dialog. It then compares the saved file with the shown text.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using TORDEREL.BEDI;
using Xunit;

namespace FileUpload.Tests
{
    /// <summary>The proxy login dialog and the transfer report, shown under Xvfb.</summary>
    public class DialogTests
    {
        /// <summary>
        /// Gives null when the key does not exist, else the raw stored value.
        /// </summary>
        private static object Stored(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\BEDI_NV"))
                return key == null ? null : key.GetValue(name);
        }

        [Fact]
        public void ProxyLogin_StoresOnOk_FillsFromStoredValues_RightClickDeletesOne()
        {
            // Starts with nothing stored, so the first InitDialog sees an empty key; the finally
            // block clears it again for later tests.
            AuthentifikationDialog.DeleteUserSubKeys();
            try
            {
                AuthentifikationDialog first = new AuthentifikationDialog();
                first.Show();
                Assert.NotNull(first.Icon);
                // With nothing stored InitDialog gives true; once values are stored it gives false
                // and fills the text boxes instead.
                Assert.True(first.InitDialog(false, "", "", "", ""));
                first.InitDialog(false, "anna", "Geheim!", "proxy.local", "3128");
                first.AcceptButton.PerformClick();

                Assert.Equal("anna", Stored("USER"));
                string password = (string)Stored("PASSWORT");
                // The password is kept as base64 of DPAPI-protected UTF-8 bytes for the current
                // user, so it is never stored as written.
                Assert.NotEqual("Geheim!", password);
                Assert.Equal("Geheim!", Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(password), null, DataProtectionScope.CurrentUser)));

                AuthentifikationDialog second = new AuthentifikationDialog();
                second.Show();
                Assert.False(second.InitDialog(false, "", "", "", ""));
                Assert.Equal(new[] { "anna", "Geheim!", "proxy.local", "3128" },
                    new[] { second.txtUser.Text, second.txtKennwort.Text, second.txtDomain.Text, second.txtPort.Text });

                // OnMouseUp is protected, so reflection stands in for a click: the left button on
                // the domain box leaves everything stored, the right button on the user box
                // deletes only USER.
                MethodInfo onMouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
                onMouseUp.Invoke(second.txtDomain, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                onMouseUp.Invoke(second.txtUser, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0) });
                Assert.Null(Stored("USER"));
                Assert.Equal("proxy.local", Stored("DOMAIN"));
                second.Close();
            }
            finally
            {
                AuthentifikationDialog.DeleteUserSubKeys();
            }
        }

        [Theory]
        [InlineData("1234", "567", "Übergabe für Berater: 1234 Mandant: 567 vom ", "567_2024_03_05.TXT")]
        [InlineData(null, null, "Übergabe vom ", "2024_03_05.TXT")]
        public void Report_ShowsTheTransfer_AndSavesItAsPlainText(string berater, string mandant, string head, string proposed)
        {
            string dir = Component.TempDir(), file = Path.Combine(dir, "protokoll.txt");
            FormProtokoll report = new FormProtokoll();
            // Three files provided, two taken, and the cancel flag true, which adds the abort
            // sentence; the date feeds both the heading and the proposed file name.
            report.InitDialog(3, 2, new ArrayList { "2024-01.xml", "2024-02.xml" }, true, berater, mandant, new DateTime(2024, 3, 5, 10, 11, 12));
            report.Show();
            Assert.NotNull(report.Icon);
            string text = report.Controls.OfType<RichTextBox>().Single().Text;
            Assert.StartsWith(head, text);
            Assert.Contains("Anzahl bereitgestellter Dateien: 3\nAnzahl übernommener Dateien: 2\n\nDer Vorgang wurde vom Benutzer abgebrochen.\n\n"
                + "Folgende Dateien wurden übernommen:\n2024-01.xml\n2024-02.xml\n", text);

            string name = null;
            Action<Form> save = dialog =>
            {
                // The file name box sits inside nested containers of the save dialog, hence the
                // recursive walk; the box holding the proposed name is the one ending in .TXT.
                ComboBox box = Controls(dialog).OfType<ComboBox>().First(c => c.Text.EndsWith(".TXT"));
                name = box.Text;
                box.Text = file;
                dialog.AcceptButton.PerformClick();
            };
            // The report form is kept open while the helper answers the save dialog opened by the
            // button.
            using (new Dialogs(save, report))
                report.Controls.OfType<Button>().Single(b => b.Text == "&Speichern unter...").PerformClick();
            report.Close();

            // The proposed name is the client, an underscore, and the date as yyyy_MM_dd, e.g.
            // 567_2024_03_05.TXT; without a client it is just 2024_03_05.TXT.
            Assert.Equal(proposed, name);
            // Plain text in the ANSI code page; Mono's RichTextBox writes ASCII, so umlauts are compared as '?'.
            Func<string, string> ascii = s => new string(s.Select(c => c > 127 ? '?' : c).ToArray()).TrimEnd();
            // Code page 28591 maps each byte to one char, and the shown text's \n is turned into
            // the platform newline before both sides are compared.
            Assert.Equal(ascii(text.Replace("\n", Environment.NewLine)), ascii(File.ReadAllText(file, Encoding.GetEncoding(28591))));
            Directory.Delete(dir, true);
        }

        private static Control[] Controls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c))).ToArray();
        }
    }
}
