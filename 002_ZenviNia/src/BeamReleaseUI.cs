/*
 * Edits six boolean release flags of a GH.Structure.GH_ElemRelease with six checkboxes. SetRelease
 * loads a release and ticks the boxes to match. Each box's CheckedChanged handler rebuilds
 * release.Value with only its own flag replaced, and GetRelease hands back the field.
 */
using ZenviNia.Structure;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace ZenviNia
{
    public class BeamReleaseUI : UserControl
    {
        /// <summary>
        /// GetRelease returns this same instance, so whoever holds it sees later checkbox edits.
        /// </summary>
        internal GH.Structure.GH_ElemRelease release = new GH.Structure.GH_ElemRelease();

        private System.Windows.Forms.CheckBox chkUX;
        private System.Windows.Forms.CheckBox chkUY;
        private System.Windows.Forms.CheckBox chkUZ;
        private System.Windows.Forms.CheckBox chkRX;
        private System.Windows.Forms.CheckBox chkRY;
        private System.Windows.Forms.CheckBox chkRZ;
        private IContainer components;

        public BeamReleaseUI()
        {
            InitializeComponent();
        }

        internal GH.Structure.GH_ElemRelease GetRelease()
        {
            return release;
        }
        /// <summary>
        /// The field is assigned before the boxes are ticked because setting Checked fires the
        /// handlers, which read the other five flags from release.Value. In this order each handler
        /// rewrites its flag with the value it already holds: x = true ticks chkUX, whose handler
        /// rebuilds Value with x = true again.
        /// </summary>
        internal void SetRelease(GH.Structure.GH_ElemRelease value)
        {
            release = new GH.Structure.GH_ElemRelease(value);
            chkUX.Checked = release.Value.x;
            chkUY.Checked = release.Value.y;
            chkUZ.Checked = release.Value.z;
            chkRX.Checked = release.Value.xx;
            chkRY.Checked = release.Value.yy;
            chkRZ.Checked = release.Value.zz;
        }

        /// <summary>
        /// Value is replaced with a new StructElementRelease rather than edited in place. The box
        /// state goes into one position and the other five flags are carried over; the five
        /// handlers below do the same for y, z, xx, yy and zz.
        /// </summary>
        private void chkUX_CheckedChanged(object sender, EventArgs e)
        {
            release.Value = new Structure.Elements.StructElementRelease(chkUX.Checked, release.Value.y, release.Value.z, release.Value.xx, release.Value.yy, release.Value.zz);
        }

        private void chkUY_CheckedChanged(object sender, EventArgs e)
        {
            release.Value = new Structure.Elements.StructElementRelease(release.Value.x, chkUY.Checked, release.Value.z, release.Value.xx, release.Value.yy, release.Value.zz);
        }

        private void chkUZ_CheckedChanged(object sender, EventArgs e)
        {
            release.Value = new Structure.Elements.StructElementRelease(release.Value.x, release.Value.y, chkUZ.Checked, release.Value.xx, release.Value.yy, release.Value.zz);
        }

        private void chkRX_CheckedChanged(object sender, EventArgs e)
        {
            release.Value = new Structure.Elements.StructElementRelease(release.Value.x, release.Value.y, release.Value.z, chkRX.Checked, release.Value.yy, release.Value.zz);
        }

        private void chkRY_CheckedChanged(object sender, EventArgs e)
        {
            release.Value = new Structure.Elements.StructElementRelease(release.Value.x, release.Value.y, release.Value.z, release.Value.xx, chkRY.Checked, release.Value.zz);
        }

        private void chkRZ_CheckedChanged(object sender, EventArgs e)
        {
            release.Value = new Structure.Elements.StructElementRelease(release.Value.x, release.Value.y, release.Value.z, release.Value.xx, release.Value.yy, chkRZ.Checked);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stacks the six boxes at x = 18 with tab order U1 to R3, then subscribes each handler, so
        /// every later change to Checked goes through them.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkUX = new System.Windows.Forms.CheckBox();
            this.chkUY = new System.Windows.Forms.CheckBox();
            this.chkUZ = new System.Windows.Forms.CheckBox();
            this.chkRX = new System.Windows.Forms.CheckBox();
            this.chkRY = new System.Windows.Forms.CheckBox();
            this.chkRZ = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // chkUX
            this.chkUX.AutoSize = true;
            this.chkUX.Location = new System.Drawing.Point(18, 16);
            this.chkUX.Name = "chkUX";
            this.chkUX.Size = new System.Drawing.Size(73, 17);
            this.chkUX.TabIndex = 0;
            this.chkUX.Text = "Release U1";
            this.chkUX.UseVisualStyleBackColor = true;
            this.chkUX.CheckedChanged += chkUX_CheckedChanged;
            // chkUY
            this.chkUY.AutoSize = true;
            this.chkUY.Location = new System.Drawing.Point(18, 37);
            this.chkUY.Name = "chkUY";
            this.chkUY.Size = new System.Drawing.Size(73, 17);
            this.chkUY.TabIndex = 1;
            this.chkUY.Text = "Release U2";
            this.chkUY.UseVisualStyleBackColor = true;
            this.chkUY.CheckedChanged += chkUY_CheckedChanged;
            // chkUZ
            this.chkUZ.AutoSize = true;
            this.chkUZ.Location = new System.Drawing.Point(18, 60);
            this.chkUZ.Name = "chkUZ";
            this.chkUZ.Size = new System.Drawing.Size(73, 17);
            this.chkUZ.TabIndex = 2;
            this.chkUZ.Text = "Release U3";
            this.chkUZ.UseVisualStyleBackColor = true;
            this.chkUZ.CheckedChanged += chkUZ_CheckedChanged;
            // chkRX
            this.chkRX.AutoSize = true;
            this.chkRX.Location = new System.Drawing.Point(18, 83);
            this.chkRX.Name = "chkRX";
            this.chkRX.Size = new System.Drawing.Size(78, 17);
            this.chkRX.TabIndex = 3;
            this.chkRX.Text = "Release R1";
            this.chkRX.UseVisualStyleBackColor = true;
            this.chkRX.CheckedChanged += chkRX_CheckedChanged;
            // chkRY
            this.chkRY.AutoSize = true;
            this.chkRY.Location = new System.Drawing.Point(18, 106);
            this.chkRY.Name = "chkRY";
            this.chkRY.Size = new System.Drawing.Size(78, 17);
            this.chkRY.TabIndex = 4;
            this.chkRY.Text = "Release R2";
            this.chkRY.UseVisualStyleBackColor = true;
            this.chkRY.CheckedChanged += chkRY_CheckedChanged;
            // chkRZ
            this.chkRZ.AutoSize = true;
            this.chkRZ.Location = new System.Drawing.Point(18, 129);
            this.chkRZ.Name = "chkRZ";
            this.chkRZ.Size = new System.Drawing.Size(78, 17);
            this.chkRZ.TabIndex = 5;
            this.chkRZ.Text = "Release R3";
            this.chkRZ.UseVisualStyleBackColor = true;
            this.chkRZ.CheckedChanged += chkRZ_CheckedChanged;
            // BeamReleaseUI
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkRZ);
            this.Controls.Add(this.chkRY);
            this.Controls.Add(this.chkRX);
            this.Controls.Add(this.chkUZ);
            this.Controls.Add(this.chkUY);
            this.Controls.Add(this.chkUX);
            this.Name = "BeamReleaseUI";
            this.Size = new System.Drawing.Size(113, 161);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
