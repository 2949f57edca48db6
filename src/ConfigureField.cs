/*
 * Shows a modal dialog for editing the values of three lists of classVars entries, one list per
 * tab (client, server, style). DoConfigure hands the caller's list to a new form and shows it. The
 * Load handler then builds a name label, a TextBox and a help label for each entry on the matching
 * panel. When the dialog closes with Okay, DoConfigure walks the same lists again and copies each
 * TextBox's Text back into VAR_VALUE by control position, so Load and DoConfigure must add and
 * read controls in the same order. Cancel, or closing the window another way, leaves the values
 * unchanged.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using classVars = WELVATO.CMSCreator2.site.classVars;

namespace WELVATO.CMSCreator2 {
	public class ConfigureField : System.Windows.Forms.Form {
		/// <summary>
		/// The three option panels start with no child controls, so once Load fills them each
		/// panel's Controls index lines up with the counting in DoConfigure.
		/// </summary>
		private System.Windows.Forms.Panel pnlClientOptions;
		private System.Windows.Forms.Panel pnlServerOptions;
		/// <summary>
		/// Holds the caller's list, expected to contain three ArrayLists of classVars at indexes 0
		/// (client), 1 (server) and 2 (style). Load and DoConfigure both cast these entries, so a
		/// shorter list or other element types throw.
		/// </summary>
		private System.Collections.ArrayList alTempVars;
		/// <summary>
		/// Only Okay sets this true and Cancel sets it false; closing the window from its title bar
		/// leaves the default false, so DoConfigure treats that as a cancel.
		/// </summary>
		public bool bUpdate;
		private System.Windows.Forms.TabControl tcConfigure;
		private System.Windows.Forms.TabPage tpClient;
		private System.Windows.Forms.TabPage tpServer;
		private System.Windows.Forms.Button btnOkay;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TabPage tpStyle;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Panel pnlStyle;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ConfigureField() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.pnlClientOptions = new System.Windows.Forms.Panel();
			this.pnlServerOptions = new System.Windows.Forms.Panel();
			this.tcConfigure = new System.Windows.Forms.TabControl();
			this.tpClient = new System.Windows.Forms.TabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.tpServer = new System.Windows.Forms.TabPage();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.tpStyle = new System.Windows.Forms.TabPage();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.pnlStyle = new System.Windows.Forms.Panel();
			this.btnOkay = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tcConfigure.SuspendLayout();
			this.tpClient.SuspendLayout();
			this.tpServer.SuspendLayout();
			this.tpStyle.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlClientOptions
			// 
			this.pnlClientOptions.AutoScroll = true;
			this.pnlClientOptions.Location = new System.Drawing.Point(0, 40);
			this.pnlClientOptions.Name = "pnlClientOptions";
			this.pnlClientOptions.Size = new System.Drawing.Size(344, 216);
			this.pnlClientOptions.TabIndex = 0;
			// 
			// pnlServerOptions
			// 
			this.pnlServerOptions.AutoScroll = true;
			this.pnlServerOptions.Location = new System.Drawing.Point(0, 40);
			this.pnlServerOptions.Name = "pnlServerOptions";
			this.pnlServerOptions.Size = new System.Drawing.Size(344, 216);
			this.pnlServerOptions.TabIndex = 4;
			// 
			// tcConfigure
			// 
			this.tcConfigure.Controls.Add(this.tpClient);
			this.tcConfigure.Controls.Add(this.tpServer);
			this.tcConfigure.Controls.Add(this.tpStyle);
			this.tcConfigure.Location = new System.Drawing.Point(8, 8);
			this.tcConfigure.Name = "tcConfigure";
			this.tcConfigure.SelectedIndex = 0;
			this.tcConfigure.Size = new System.Drawing.Size(352, 288);
			this.tcConfigure.TabIndex = 5;
			// 
			// tpClient
			// 
			this.tpClient.AutoScroll = true;
			this.tpClient.Controls.Add(this.label2);
			this.tpClient.Controls.Add(this.label1);
			this.tpClient.Controls.Add(this.pnlClientOptions);
			this.tpClient.Location = new System.Drawing.Point(4, 22);
			this.tpClient.Name = "tpClient";
			this.tpClient.Size = new System.Drawing.Size(344, 262);
			this.tpClient.TabIndex = 0;
			this.tpClient.Text = "Client Side";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(216, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 16);
			this.label2.TabIndex = 6;
			this.label2.Text = "Value";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 5;
			this.label1.Text = "Variable";
			// 
			// tpServer
			// 
			this.tpServer.AutoScroll = true;
			this.tpServer.Controls.Add(this.label3);
			this.tpServer.Controls.Add(this.label4);
			this.tpServer.Controls.Add(this.pnlServerOptions);
			this.tpServer.Location = new System.Drawing.Point(4, 22);
			this.tpServer.Name = "tpServer";
			this.tpServer.Size = new System.Drawing.Size(344, 262);
			this.tpServer.TabIndex = 1;
			this.tpServer.Text = "Server Side";
			this.tpServer.Click += new System.EventHandler(this.tpServer_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(216, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 16);
			this.label3.TabIndex = 8;
			this.label3.Text = "Value";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 16);
			this.label4.TabIndex = 7;
			this.label4.Text = "Variable";
			// 
			// tpStyle
			// 
			this.tpStyle.Controls.Add(this.label5);
			this.tpStyle.Controls.Add(this.label6);
			this.tpStyle.Controls.Add(this.pnlStyle);
			this.tpStyle.Location = new System.Drawing.Point(4, 22);
			this.tpStyle.Name = "tpStyle";
			this.tpStyle.Size = new System.Drawing.Size(344, 262);
			this.tpStyle.TabIndex = 2;
			this.tpStyle.Text = "Style";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(216, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 16);
			this.label5.TabIndex = 11;
			this.label5.Text = "Value";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(16, 16);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(48, 16);
			this.label6.TabIndex = 10;
			this.label6.Text = "Variable";
			// 
			// pnlStyle
			// 
			this.pnlStyle.AutoScroll = true;
			this.pnlStyle.Location = new System.Drawing.Point(0, 40);
			this.pnlStyle.Name = "pnlStyle";
			this.pnlStyle.Size = new System.Drawing.Size(344, 216);
			this.pnlStyle.TabIndex = 9;
			// 
			// btnOkay
			// 
			this.btnOkay.Location = new System.Drawing.Point(208, 304);
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.TabIndex = 6;
			this.btnOkay.Text = "Okay";
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(288, 304);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ConfigureField
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(370, 336);
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tcConfigure);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "ConfigureField";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ConfigureField";
			this.Load += new System.EventHandler(this.ConfigureField_Load);
			this.tcConfigure.ResumeLayout(false);
			this.tpClient.ResumeLayout(false);
			this.tpServer.ResumeLayout(false);
			this.tpStyle.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e) {
			bUpdate = false;
			this.Close();
		}
		/// <summary>
		/// Returns the same list object in both branches. On Okay the classVars entries inside it
		/// are edited in place, so the caller's original reference also sees the new values.
		/// </summary>
		public static ArrayList DoConfigure(ArrayList Vars) {
			ConfigureField New = new ConfigureField();
			New.alTempVars = Vars;
		
			// ShowDialog blocks until btnOkay_Click or btnCancel_Click closes the form, and
			// bUpdate then tells which one ran.
			New.ShowDialog();
			if(New.bUpdate) {
				int iControl = 0;
				foreach(classVars cv in ((ArrayList)New.alTempVars[0])) {
					// An exception while reading one entry, such as a failed cast, is written to
					// the trace and the loop goes on with the next entry.
					try {
						// Load adds one placeholder label for an empty-named variable and three
						// controls (name label, TextBox, help label) for each other one, so iControl
						// counts controls and the TextBox sits at iControl+1. For example, after a
						// placeholder the first named variable is read from index 2.
						if(cv.VAR_NAME.ToString() == "") { iControl++; continue; }
						cv.VAR_VALUE = ((TextBox)New.pnlClientOptions.Controls[iControl+1]).Text;
						iControl += 3;
					} catch(Exception) {
						System.Diagnostics.Trace.WriteLine("BROKEN IN DOCONFIGURE");
					}
				}
				iControl = 0;
				foreach(classVars cv in ((ArrayList)New.alTempVars[1])) {
					try {
						if(cv.VAR_NAME.ToString() == "") { iControl++; continue; }
						cv.VAR_VALUE = ((TextBox)New.pnlServerOptions.Controls[iControl+1]).Text;
						iControl += 3;
					} catch(Exception) {
						System.Diagnostics.Trace.WriteLine("BROKEN IN DOCONFIGURE");
					}
				}
				iControl = 0;
				foreach(classVars cv in ((ArrayList)New.alTempVars[2])) {
					try {
						if(cv.VAR_NAME.ToString() == "") { iControl++; continue; }
						cv.VAR_VALUE = ((TextBox)New.pnlStyle.Controls[iControl+1]).Text;
						iControl += 3;
					} catch(Exception) {
						System.Diagnostics.Trace.WriteLine("BROKEN IN DOCONFIGURE");
					}
				}
				// Close only hides a modally shown form, so it is disposed here; alTempVars is a
				// plain field and can still be read afterwards.
				New.Dispose();
				return New.alTempVars;
			} else {
				New.Dispose();
				return Vars;
			}
		}

		/// <summary>
		/// Builds one 65-pixel row per variable on each tab. For iRow=1 the name label's Top is 75,
		/// the TextBox's Top is 70 and the help label's Top is 100.
		/// </summary>
		private void ConfigureField_Load(object sender, System.EventArgs e) {
			ArrayList alClientVars = (ArrayList)alTempVars[0];
			ArrayList alServerVars = (ArrayList)alTempVars[1];
			ArrayList alStyleVars = (ArrayList)alTempVars[2];

			int iRow = 0;

			foreach(classVars clsVar in alClientVars) {
				// An empty VAR_NAME marks a snippet with no inputs. It gets one placeholder label
				// at Top 10 and does not advance iRow.
				if(clsVar.VAR_NAME.ToString() != "") {
					Label lblName = new Label();
					lblName.Text = clsVar.VAR_NAME;
					lblName.Font = new Font("Microsoft Sans Serif", 8);
					// For iRow=3 the name label's Top is 205 and its help label's Top is 230, past
					// the panel's 216-pixel height, so the panel's AutoScroll shows a scroll bar
					// from the fourth row on.
					lblName.Top = 10 + (iRow*65);
					lblName.Left = 5;
					lblName.Width = 160;
					lblName.Height = 25;
					TextBox tbValue = new TextBox();
					tbValue.Text = clsVar.VAR_VALUE;
					tbValue.Font = new Font("Microsoft Sans Serif", 8);
					tbValue.Height = 25;
					tbValue.Top = 5 + (iRow*65);
					// The name label spans Left 5 to 165, so the TextBox starts where it ends and
					// reaches 310, inside the 344-pixel panel.
					tbValue.Left = 165;
					tbValue.Width = 145;
					Label lblHelp = new Label();
					lblHelp.Text = clsVar.VAR_HELPTEXT;
					lblHelp.Top = 10 + (iRow*65)+25;
					lblHelp.Left = 5;
					lblHelp.Width = 300;
					lblHelp.Height = 25;
					lblHelp.Font = new Font("Microsoft Sans Serif", 8);
					// Controls are added in the order name label, TextBox, help label, and
					// DoConfigure reads the TextBox as the second of each trio, so this order must
					// not change.
					pnlClientOptions.Controls.Add(lblName);
					pnlClientOptions.Controls.Add(tbValue);
					pnlClientOptions.Controls.Add(lblHelp);
					iRow++;
				} else {
					Label empty = new Label();
					empty.Text = "This code has no input variables.";
					empty.Top = 10;
					empty.Left = 5;
					empty.Width = 250;
					pnlClientOptions.Controls.Add(empty);
				}
			}

			iRow = 0;
			// The server and style tabs repeat the client layout with their own panel and a row
			// counter reset to zero.
			foreach(classVars clsVar in alServerVars) {
				if(clsVar.VAR_NAME.ToString() != "") {
					Label lblName = new Label();
					lblName.Text = clsVar.VAR_NAME;
					lblName.Font = new Font("Microsoft Sans Serif", 8);
					lblName.Top = 10 + (iRow*65);
					lblName.Left = 5;
					lblName.Width = 160;
					lblName.Height = 25;
					TextBox tbValue = new TextBox();
					tbValue.Text = clsVar.VAR_VALUE;
					tbValue.Font = new Font("Microsoft Sans Serif", 8);
					tbValue.Height = 25;
					tbValue.Top = 5 + (iRow*65);
					tbValue.Left = 165;
					tbValue.Width = 145;
					Label lblHelp = new Label();
					lblHelp.Text = clsVar.VAR_HELPTEXT;
					lblHelp.Top = 10 + (iRow*65)+25;
					lblHelp.Left = 5;
					lblHelp.Width = 300;
					lblHelp.Height = 25;
					lblHelp.Font = new Font("Microsoft Sans Serif", 8);
					pnlServerOptions.Controls.Add(lblName);
					pnlServerOptions.Controls.Add(tbValue);
					pnlServerOptions.Controls.Add(lblHelp);
					iRow++;
				} else {
					Label empty = new Label();
					empty.Text = "This code has no input variables.";
					empty.Top = 10;
					empty.Left = 5;
					empty.Width = 250;
					pnlServerOptions.Controls.Add(empty);
				}
			}

			iRow = 0;
			foreach(classVars clsVar in alStyleVars) {
				if(clsVar.VAR_NAME.ToString() != "") {
					Label lblName = new Label();
					lblName.Text = clsVar.VAR_NAME;
					lblName.Font = new Font("Microsoft Sans Serif", 8);
					lblName.Top = 10 + (iRow*65);
					lblName.Left = 5;
					lblName.Width = 160;
					lblName.Height = 25;
					TextBox tbValue = new TextBox();
					tbValue.Text = clsVar.VAR_VALUE;
					tbValue.Font = new Font("Microsoft Sans Serif", 8);
					tbValue.Height = 25;
					tbValue.Top = 5 + (iRow*65);
					tbValue.Left = 165;
					tbValue.Width = 145;
					Label lblHelp = new Label();
					lblHelp.Text = clsVar.VAR_HELPTEXT;
					lblHelp.Top = 10 + (iRow*65)+25;
					lblHelp.Left = 5;
					lblHelp.Width = 300;
					lblHelp.Height = 25;
					lblHelp.Font = new Font("Microsoft Sans Serif", 8);
					pnlStyle.Controls.Add(lblName);
					pnlStyle.Controls.Add(tbValue);
					pnlStyle.Controls.Add(lblHelp);
					iRow++;
				} else {
					Label empty = new Label();
					empty.Text = "This code has no input variables.";
					empty.Top = 10;
					empty.Left = 5;
					empty.Width = 250;
					pnlStyle.Controls.Add(empty);
				}
			}
		}

		/// <summary>
		/// bUpdate is set before Close so that it is already in place when ShowDialog returns in
		/// DoConfigure.
		/// </summary>
		private void btnOkay_Click(object sender, System.EventArgs e) {
			bUpdate = true;
			this.Close();
		}

		private void tpServer_Click(object sender, System.EventArgs e) {
		
		}
	}
}
