/*
 * Provides an on-screen keyboard window that edits one text box, MT, and exchanges its text with
 * the caller through Functions.gMessage. Window_Loaded copies gMessage into MT and blanks it, and
 * KLOK_Click writes the trimmed text back before closing. Each key button passes its Content
 * through Button_Click, so the labels set by ShiftLow and ShiftUpper decide which letter is typed.
 * InsertText does the actual insertion or backspace at the caret, and CBHID masks the text by
 * painting it in the background colour.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

#endregion

namespace eKasaKl22 {
    /// <summary>
    ///     Interaction logic for VK.xaml
    /// </summary>
    public partial class VK {
        /// <summary>
        /// Original MT foreground, captured at load and restored when CBHID is unchecked.
        /// </summary>
        private Brush bForeColor;

        public VK() {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            MT.Text = Functions.gMessage;
            MT.Focus();
            // Blanked so that a window closed without KLOK leaves gMessage empty instead of
            // holding the old text.
            Functions.gMessage = "";
            bForeColor = MT.Foreground;
        }

        private void KLOK_Click(object sender, RoutedEventArgs e) {
            Functions.gMessage = MT.Text.Trim();
            Close();
        }

        /// <summary>
        /// Special labels become edit actions: Medzera gives a space, BackSpace gives an empty
        /// string that InsertText treats as a delete, Enter gives a newline, and Reset clears MT.
        /// Any other label is inserted exactly as written.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e) {
            var Butt = (Button)sender;
            var cText = Butt.Content.ToString();
            if (cText == "Medzera")
                cText = " ";
            if (cText == "BackSpace")
                cText = "";
            if (cText == "Reset")
                MT.Clear();
            else {
                if (cText == "Enter")
                    cText = Environment.NewLine;
                InsertText(cText);
                MT.Focus();
                Functions.DoEvents();
                // Clears the cursor that InsertText sets on a backspace.
                MT.Cursor = null;
            }
        }

        /// <summary>
        /// An empty string deletes the selection if there is one, otherwise the character left of
        /// the caret. For example, "abc" with caret 2 becomes "ac" with caret 1, and at caret 0
        /// nothing happens.
        /// </summary>
        private void InsertText(string sTextToInsert) {
            var nCaretIndex = MT.CaretIndex;
            var nSelectionLength = MT.SelectionLength;

            if (sTextToInsert.Length == 0) {
                if (nSelectionLength > 0) {
                    MT.SelectedText = "";
                    return;
                }
                if (nCaretIndex == 0)
                    return;
                var leftPart = MT.Text.Substring(0, nCaretIndex - 1);
                var rightPart = MT.Text.Substring(nCaretIndex);
                MT.Text = leftPart + rightPart;
                MT.CaretIndex = nCaretIndex - 1;
                MT.Cursor = System.Windows.Input.Cursors.AppStarting;
            }
            else {
                // Non-empty text replaces the selection, or is inserted at the caret when nothing
                // is selected, and the caret then moves past it: caret 1 plus "x" gives caret 2.
                MT.SelectedText = sTextToInsert;

                if (nSelectionLength > 0)
                    MT.SelectionLength = 0;
                MT.CaretIndex = nCaretIndex + sTextToInsert.Length;
            }
        }

        /// <summary>
        /// SHIFT's own label holds the state: "off" switches every letter key to capitals and shows
        /// "on", while "on" switches them back.
        /// </summary>
        private void KLSHIFT_Click(object sender, RoutedEventArgs e) {
            if (SHIFT.Content.ToString() == "off") {
                ShiftUpper();
                SHIFT.Content = "on";
            }
            else {
                ShiftLow();
                SHIFT.Content = "off";
            }

            Functions.DoEvents();
        }

        private void ShiftLow() {
            KLľ.Content = "ľ";
            KLš.Content = "š";
            KLč.Content = "č";
            KLť.Content = "ť";
            KLž.Content = "ž";
            KLý.Content = "ý";
            KLá.Content = "á";
            KLí.Content = "í";
            KLé.Content = "é";
            KLq.Content = "q";
            KLw.Content = "w";
            KLe.Content = "e";
            KLr.Content = "r";
            KLt.Content = "t";
            KLz.Content = "z";
            KLu.Content = "u";
            KLi.Content = "i";
            KLo.Content = "o";
            KLp.Content = "p";
            KLa.Content = "a";
            KLs.Content = "s";
            KLd.Content = "d";
            KLf.Content = "f";
            KLg.Content = "g";
            KLh.Content = "h";
            KLj.Content = "j";
            KLk.Content = "k";
            KLl.Content = "l";
            KLy.Content = "y";
            KLx.Content = "x";
            KLc.Content = "c";
            KLv.Content = "v";
            KLb.Content = "b";
            KLn.Content = "n";
            KLm.Content = "m";
        }

        private void ShiftUpper() {
            KLľ.Content = "Ľ";
            KLš.Content = "Š";
            KLč.Content = "Č";
            KLť.Content = "Ť";
            KLž.Content = "Ž";
            KLý.Content = "Ý";
            KLá.Content = "Á";
            KLí.Content = "Í";
            KLé.Content = "É";
            KLq.Content = "Q";
            KLw.Content = "W";
            KLe.Content = "E";
            KLr.Content = "R";
            KLt.Content = "T";
            KLz.Content = "Z";
            KLu.Content = "U";
            KLi.Content = "I";
            KLo.Content = "O";
            KLp.Content = "P";
            KLa.Content = "A";
            KLs.Content = "S";
            KLd.Content = "D";
            KLf.Content = "F";
            KLg.Content = "G";
            KLh.Content = "H";
            KLj.Content = "J";
            KLk.Content = "K";
            KLl.Content = "L";
            KLy.Content = "Y";
            KLx.Content = "X";
            KLc.Content = "C";
            KLv.Content = "V";
            KLb.Content = "B";
            KLn.Content = "N";
            KLm.Content = "M";
        }

        /// <summary>
        /// Setting the foreground to the background colour makes typed text invisible; unchecking
        /// restores the colour saved in bForeColor.
        /// </summary>
        private void CBHID_Click(object sender, RoutedEventArgs e) {
            if (CBHID.IsChecked == true)
                MT.Foreground = MT.Background;
            else
                MT.Foreground = bForeColor;
        }
    }
}
