/*
 * RichTextBox subclass whose AppendAndScrollToBottom adds a line, moves the caret to the end and
 * sends a fixed message to itself.
 */
using System;
using System.Windows.Forms;


namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Summary description for RichTextBox.
	/// </summary>
	public class RichTextBox :  System.Windows.Forms.RichTextBox 
	{
		public RichTextBox() : base()
		{
		}

		public void AppendAndScrollToBottom(string text)
		{ 
			text += System.Environment.NewLine;	

			// Nothing is appended when Handle is zero.
			if(this.Handle != IntPtr.Zero)
			{
				Text += text;
				SelectionStart = Text.Length;
				Message m = Message.Create(Handle, 277, (IntPtr)7, IntPtr.Zero);
				WndProc(ref m);
			}
		}
	}
}
