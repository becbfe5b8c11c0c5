/*
 * Lets the user read a single ECU byte by address through the WM16MEV instance passed in. The
 * constructor shows a busy dialog on that instance while it fills the address list, and the Shown
 * handler hides it again, so the dialog stays up until the form appears. Each Get value click
 * parses the address as hex, calls DumpECUByte, and on success shows ReceivedByte.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Ports;
using System.Net.Sockets;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.Direct3D;
using MitaTix;


namespace ObleZa.WM16MEV
{
    public class DumpByte : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ComboBox comboAddress;
        private System.Windows.Forms.GroupBox gbAddress;
        private System.Windows.Forms.GroupBox gbValue;
        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.Button btnGetValue;
        /// <summary>
        /// Set once in the constructor and cleared by Destroy; the handlers use it without a null
        /// check.
        /// </summary>
        private WM16MEV wm16ev = null;
        private System.ComponentModel.IContainer components = null;

        public DumpByte(WM16MEV wm16evpassed)
        {
            InitializeComponent();
            wm16ev = wm16evpassed;
            wm16ev.DisplayDialog("Dump byte - building addresses...", true);

            // Adds 65535 entries, 0x0000 through 0xFFFE, as four hex digits (i = 255 gives
            // 0x00FF). DoEvents on each pass keeps messages flowing during the long fill.
            for (int i = 0; i < 65535; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                comboAddress.Items.Add("0x" + i.ToString("X4"));
            }

            comboAddress.SelectedIndex = 0;
        }

        /// <summary>
        /// Accepts typed text with or without a 0x prefix, so 0x1A and 1A both parse to 26. Bad hex
        /// or any exception from the read shows Error, and a false return from DumpECUByte blanks
        /// the box.
        /// </summary>
        private void btnGetValue_Click(object sender, EventArgs e)
        {
            int addressvalue = 0;
            try
            {
                if (comboAddress.Text.StartsWith("0x"))
                {
                    addressvalue = Convert.ToInt32(comboAddress.Text.Remove(0, 2), 16);
                }
                else
                {
                    addressvalue = Convert.ToInt32(comboAddress.Text, 16);
                }

                if (wm16ev.DumpECUByte(addressvalue) == false)
                {
                    tbValue.Text = "";
                    return;
                }

                // X2 pads to two hex digits, so 10 shows as 0x0A.
                tbValue.Text = "0x" + wm16ev.ReceivedByte.ToString("X2");
            }
            catch
            {
                tbValue.Text = "Error";
            }
 
        }

        internal void Destroy()
        {
            wm16ev = null;
        }

        private void DumpByte_Shown(object sender, EventArgs e)
        {
            wm16ev.DisplayDialog("", false);
        }

     
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DumpByte));
            this.comboAddress = new System.Windows.Forms.ComboBox();
            this.gbAddress = new System.Windows.Forms.GroupBox();
            this.gbValue = new System.Windows.Forms.GroupBox();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.btnGetValue = new System.Windows.Forms.Button();
            this.gbAddress.SuspendLayout();
            this.gbValue.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboAddress
            // 
            this.comboAddress.FormattingEnabled = true;
            this.comboAddress.Location = new System.Drawing.Point(8, 23);
            this.comboAddress.Margin = new System.Windows.Forms.Padding(4);
            this.comboAddress.Name = "comboAddress";
            this.comboAddress.Size = new System.Drawing.Size(73, 24);
            this.comboAddress.TabIndex = 0;
            // 
            // gbAddress
            // 
            this.gbAddress.Controls.Add(this.comboAddress);
            this.gbAddress.Location = new System.Drawing.Point(12, 13);
            this.gbAddress.Margin = new System.Windows.Forms.Padding(4);
            this.gbAddress.Name = "gbAddress";
            this.gbAddress.Padding = new System.Windows.Forms.Padding(4);
            this.gbAddress.Size = new System.Drawing.Size(89, 60);
            this.gbAddress.TabIndex = 1;
            this.gbAddress.TabStop = false;
            this.gbAddress.Text = "Address";
            // 
            // gbValue
            // 
            this.gbValue.Controls.Add(this.tbValue);
            this.gbValue.Location = new System.Drawing.Point(109, 13);
            this.gbValue.Margin = new System.Windows.Forms.Padding(4);
            this.gbValue.Name = "gbValue";
            this.gbValue.Padding = new System.Windows.Forms.Padding(4);
            this.gbValue.Size = new System.Drawing.Size(87, 60);
            this.gbValue.TabIndex = 2;
            this.gbValue.TabStop = false;
            this.gbValue.Text = "Value";
            // 
            // tbValue
            // 
            this.tbValue.Location = new System.Drawing.Point(7, 23);
            this.tbValue.MaxLength = 4;
            this.tbValue.Name = "tbValue";
            this.tbValue.ReadOnly = true;
            this.tbValue.ShortcutsEnabled = false;
            this.tbValue.Size = new System.Drawing.Size(73, 23);
            this.tbValue.TabIndex = 3;
            this.tbValue.WordWrap = false;
            // 
            // btnGetValue
            // 
            this.btnGetValue.Location = new System.Drawing.Point(12, 80);
            this.btnGetValue.Name = "btnGetValue";
            this.btnGetValue.Size = new System.Drawing.Size(184, 23);
            this.btnGetValue.TabIndex = 3;
            this.btnGetValue.Text = "Get value";
            this.btnGetValue.UseVisualStyleBackColor = true;
            this.btnGetValue.Click += new System.EventHandler(this.btnGetValue_Click);
            // 
            // DumpByte
            // 
            this.AcceptButton = this.btnGetValue;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(208, 111);
            this.Controls.Add(this.btnGetValue);
            this.Controls.Add(this.gbValue);
            this.Controls.Add(this.gbAddress);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "DumpByte";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dump ECU Byte";
            this.Shown += new System.EventHandler(this.DumpByte_Shown);
            this.gbAddress.ResumeLayout(false);
            this.gbValue.ResumeLayout(false);
            this.gbValue.PerformLayout();
            this.ResumeLayout(false);

        }
    }

}
