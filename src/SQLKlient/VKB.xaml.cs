/*
 * Implements an on-screen keyboard window that edits one text box and passes its text in and out
 * through the shared static Functions.gMessage. On load the window takes its starting text from
 * gMessage and clears it, and the OK button writes the trimmed text back before closing. Every key
 * button goes through Button_Click, which turns the key's label into the text to insert. Special
 * labels become a space, a line break, a delete or a clear, and InsertText applies the edit at the
 * caret. The shift button swaps the letter labels between lower and upper case, so it decides
 * which case Button_Click inserts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SQLKlient;

namespace SQLKlient
{
    /// <summary>
    /// Interaction logic for VKB.xaml
    /// </summary>
    public partial class VKB : Window
    {
        /// <summary>
        /// Text colour captured at load, so the hide checkbox can restore it after making the text
        /// invisible.
        /// </summary>
        Brush bForeColor; 
        public VKB()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MT.Text = Functions.gMessage;
            MT.Focus();
            // After the starting text is read, gMessage is cleared, so it stays empty unless OK
            // writes a result into it.
            Functions.gMessage = "";
            bForeColor = MT.Foreground;
        }

        private void KLOK_Click(object sender, RoutedEventArgs e)
        {
            // The result goes back trimmed, so leading and trailing spaces or line breaks typed
            // here are dropped.
            Functions.gMessage = MT.Text.Trim();
            this.Close();

        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button oKey = (Button)sender;
            // The key's visible label is the character to insert, so after a shift toggle the same
            // button inserts the other case.
            string cPismeno = oKey.Content.ToString();
            if (cPismeno == "Medzera") cPismeno = " ";
            if (cPismeno == "BackSpace")
            {
                // An empty string is InsertText's signal to delete, and on an empty box there is
                // nothing to delete.
                if (MT.Text == string.Empty) return;
                cPismeno = "";
            }
            if (cPismeno == "Reset") MT.Clear() ;
            else
            {
                // Enter inserts the environment's line break, which is two characters on Windows.
                if (cPismeno == "Enter") cPismeno = System.Environment.NewLine;

            InsertText(cPismeno);
            MT.Focus();
            Functions.DoEvents();
            MT.Cursor = null;
            };

        }

        private void InsertText(string sTextToInsert)
        {
            // Position and selection length are read before any change, because setting
            // SelectedText alters both.
            int index = MT.CaretIndex;
            int selLength = MT.SelectionLength;

            if (sTextToInsert.Length == 0)
            {
                // With text selected, a delete removes only the selection and leaves the character
                // before it alone.
                if (selLength > 0)
                {
                    MT.SelectedText = "";
                    return;
                }
                if (index == 0) return;
                // Deletes the character just before the caret; for example "abc" with the caret at
                // 2 gives "a" + "c" = "ac" with the caret moved back to 1.
                String left = MT.Text.Substring(0, index-1);
                String right = MT.Text.Substring(index);
                MT.Text = left + right;
                MT.CaretIndex = index-1;
                MT.Cursor = System.Windows.Input.Cursors.AppStarting;
            }
            else
            {
                // Replaces the selection, or inserts at the caret when nothing is selected, and
                // the caret is then moved to just past the inserted text.
                MT.SelectedText = sTextToInsert;
                if (selLength > 0) MT.SelectionLength = 0;
                MT.CaretIndex = index + sTextToInsert.Length;
            }
        }

        private void KLSHIFT_Click(object sender, RoutedEventArgs e)
        {
            // The shift state is kept only as the SHIFT button's label, "off" or "on", and each
            // click flips it together with the letter labels.
            if (SHIFT.Content.ToString() == "off")
            {
                ShiftUpper();
                SHIFT.Content = "on";
            }
            else
            {
                ShiftLow();
                SHIFT.Content = "off";

            };
            Functions.DoEvents();
        }
        /// <summary>
        /// Sets the lowercase labels; ShiftUpper must cover the same buttons so that toggling back
        /// and forth stays consistent.
        /// </summary>
        private void ShiftLow()
        {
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
        private void ShiftUpper()
        {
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

        private void CBHID_Click(object sender, RoutedEventArgs e)
        {
            // Hiding only paints the text in the background colour; the text is still there and OK
            // still returns it.
            if (CBHID.IsChecked == true) MT.Foreground = MT.Background;
            else MT.Foreground = bForeColor;

        }

    }
}
