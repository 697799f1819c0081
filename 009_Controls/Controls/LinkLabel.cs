/*
 * Turns text with embedded links into a plain label with clickable ranges. The Text setter reads
 * each group written as |label|target| as a link over the label, stores the target string as the
 * link data, and the click handler passes that string to UtilBrowser.LaunchDefaultBrowser.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Belmebex.GlobalUtil;

namespace Belmebex.GuiTemplates.Controls
{
    public class LinkLabelTemplate : LinkLabel
    {
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // The links are cleared first, so assigning Text again replaces the old links
                // instead of adding to them.
                this.Links.Clear();

                string s = value;
                char linkIndicator = '|';

                int ins = 0;
                int shiftLeft = 0;
                int n = 0;
                int[] linkPosAry = new int[3] { -1, -1, -1 };
                while (ins >= 0 && ins < s.Length)
                {
                    ins = s.IndexOf(linkIndicator, ins);
                    if (ins > -1)
                    {
                        linkPosAry[n] = ins;
                        n++;
                        ins++;

                        if (n == 3)
                        {
                            string sLinkTarget = s.Substring(linkPosAry[1] + 1, linkPosAry[2] - linkPosAry[1] - 1);
                            this.Links.Add(linkPosAry[0] + shiftLeft, linkPosAry[1] - linkPosAry[0] - 1, sLinkTarget);
                            n = 0;
                            
                            // The rebuilt string drops the target, so scanning resumes just after
                            // the third remaining pipe: 18 minus 8 gives 10.
                            ins = ins - sLinkTarget.Length;
                            shiftLeft -= 3;

                            s = s.Substring(0, linkPosAry[0])
                                      + s.Substring(linkPosAry[0], linkPosAry[1] - linkPosAry[0] + 1) + linkIndicator
                                      + s.Substring(linkPosAry[2] + 1, s.Length - (linkPosAry[2] + 1));
                        }
                    }
                }
                // Every remaining '|' is removed, including unpaired ones, so the indicator
                // character never shows in the label.
                s = s.Replace(linkIndicator.ToString(), "");

                base.Text = s;
            }
        }



        public LinkLabelTemplate()
        {
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BackColor = System.Drawing.Color.Transparent;
            this.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this.ForeColor = System.Drawing.Color.Black;
            this.AutoSize = true;
            SetAutoSizeMode(System.Windows.Forms.AutoSizeMode.GrowAndShrink);
            this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.LinkColor = System.Drawing.Color.RoyalBlue;
			this.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
			this.DoubleBuffered = true;
        }

		protected override void OnLinkClicked(System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			base.OnLinkClicked(e);
			// The cast relies on the link data being the target string stored by the Text setter.
			string url = (string)e.Link.LinkData;
			
			UtilBrowser.LaunchDefaultBrowser(url);
		}
    }
}
