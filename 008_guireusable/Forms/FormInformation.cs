/*
 * Shows one reusable, non-modal information window for plain messages, traded cards, newly
 * received cards and continent reinforcements, shared through a lazily created instance. The Show
 * methods follow the same order: RemoveControls strips everything except labelMessage and
 * labelResourceCount, ApplyAutoScaling runs, and labelMessage gets its text from UtilResource
 * lookups. New picture controls are then laid out relative to labelMessage, and SetWidthHeightForm
 * sizes the window around whatever controls are present. Sizing reads the current Controls
 * collection and bounds, so it has to come after all positioning, and controls added before
 * RemoveControls would be removed again. The form is opened with Show, so the caller is not
 * blocked while it is visible.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.Resources;
using Belmebex.GuiTemplates;
using Belmebex.GuiTemplates.Controls;
using Belmebex.GuiTemplates.Forms;
using EventArgs = System.EventArgs;
using EventHandler = System.EventHandler;

namespace Belmebex.GuiReusable.Forms
{
    /// <summary>
    /// Form used to show messages. There is no need to display multiple forms, so
    /// I am using a singleton for this form.
    /// </summary>
    public class FormInformation : ChildFormTemplate
    {
        #region Singleton
        /// <summary>
        /// Created on the first GetInstance call and reused afterwards, so controls and texts from
        /// one message stay on the form until the next Show call clears them.
        /// </summary>
        private static FormInformation _singleInstance = null;
        public static FormInformation GetInstance()
        {
            if (_singleInstance == null)
            {
                _singleInstance = new FormInformation();
            }
            return _singleInstance;
        } // end of GetInstance
        #endregion

        #region Fields
        // Utils
        private UtilResource _utilResource = UtilResource.GetInstance();
        // Controls
        private LabelTemplate labelMessage;
        /// <summary>
        /// Second text line under the cards row, made visible only by ShowTradeCards; every other
        /// Show method hides it.
        /// </summary>
        private LabelTemplate labelResourceCount;
        private System.ComponentModel.IContainer components;
        #endregion Fields

        /// <summary>
        /// The constructor is public, so instances besides the one returned by GetInstance can
        /// still be created.
        /// </summary>
        public FormInformation()
            : base()
        {
            InitializeComponent();
            // The window icon is read from the application resource stream rather than from
            // designer resources.
            this.Icon = new Icon(this._utilResource.GetResourceStream("icons/common/app.ico"));
            //
            this.DrawStyle = ChildFormTemplateDrawStyle.Large;
        }

        #region Protected methods
        protected override void Dispose(bool disposing)
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion Protected methods

        #region Private methods
        /// <summary>
        /// labelMessage is AutoSize with a maximum width of 264, so long messages wrap at that
        /// width and grow taller; the 290 by 175 client size set here is replaced by
        /// SetWidthHeightForm on every Show call.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelMessage = new LabelTemplate();
            this.labelResourceCount = new LabelTemplate();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.BackColor = System.Drawing.Color.Transparent;
            this.labelMessage.Font = new System.Drawing.Font("Comic Sans MS", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMessage.ForeColor = System.Drawing.Color.Black;
            this.labelMessage.Location = new System.Drawing.Point(16, 16);
            this.labelMessage.MaximumSize = new System.Drawing.Size(264, 0);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(101, 20);
            this.labelMessage.TabIndex = 7;
            this.labelMessage.Text = "labelMessage";
            // 
            // labelResourceCount
            // 
            this.labelResourceCount.AutoSize = true;
            this.labelResourceCount.BackColor = System.Drawing.Color.Transparent;
            this.labelResourceCount.Font = new System.Drawing.Font("Comic Sans MS", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelResourceCount.ForeColor = System.Drawing.Color.Black;
            this.labelResourceCount.Location = new System.Drawing.Point(16, 48);
            this.labelResourceCount.Name = "labelResourceCount";
            this.labelResourceCount.Size = new System.Drawing.Size(145, 20);
            this.labelResourceCount.TabIndex = 8;
            this.labelResourceCount.Text = "labelResourceCount";
            this.labelResourceCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormInformation
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(290, 175);
            this.Controls.Add(this.labelResourceCount);
            this.Controls.Add(this.labelMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormInformation";
            this.Controls.SetChildIndex(this.labelMessage, 0);
            this.Controls.SetChildIndex(this.labelResourceCount, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        } // end of InitializeComponent
        /// <summary>
        /// Keeps only the two designer labels and removes every other child, including the picture
        /// groups and continent labels added by earlier Show calls.
        /// </summary>
        private void RemoveControls()
        {
            // The index advances only when a control is kept, because RemoveAt shifts the
            // following controls down one place and incrementing after a removal would skip one.
            for (int i = 0; i < this.Controls.Count;)
            {
                if (this.Controls[i] != this.labelMessage && this.Controls[i] != this.labelResourceCount)
                {
                    this.Controls.RemoveAt(i);
                }
                else
                {

                    i++;
                }
            }
        }
        /// <summary>
        /// Computes the bounding box of the counted controls in client coordinates and sizes the
        /// window so that the right and bottom margins equal the left and top ones.
        /// </summary>
        private void SetWidthHeightForm(bool includeLabelResourceCount)
        {
            int left   = int.MaxValue;
            int top    = int.MaxValue;
            int right  = 0;
            int bottom = 0;
            //
            for (int i = 0; i < this.Controls.Count; i++)
            {
                Control currentControl = this.Controls[i];
                // The loop does not look at Visible, so a hidden labelResourceCount has to be left
                // out through this flag or its old position would still stretch the form.
                if (!includeLabelResourceCount && currentControl == this.labelResourceCount)
                {
                    continue;
                }
                // left:
                if (currentControl.Left < left)
                {
                    left = currentControl.Left;
                }
                // top:
                if (currentControl.Top < top)
                {
                    top = currentControl.Top;
                }
                // right:
                if (currentControl.Right > right)
                {
                    right = currentControl.Right;
                }
                // bottom:
                if (currentControl.Bottom > bottom)
                {
                    bottom = currentControl.Bottom;
                }
            }
            // These offsets are the title bar and border sizes, needed because Height and Width
            // set the outer bounds while the measured edges are client coordinates.
            int offsetY = this.Bounds.Height - this.ClientRectangle.Height;
            int offsetX = this.Bounds.Width - this.ClientRectangle.Width;
            // For example, with content from left 16, top 16 to right 250, bottom 150, the client
            // area becomes 266 by 166.
            this.Height = bottom + top + offsetY;
            this.Width  = right + left + offsetX;
        } // end of SetWidthHeightForm
        #endregion Private methods

        /// <summary>
        /// Give a message to the user on the screen
        /// </summary>
        public void ShowMessage_ExtraLarge(string title, string message)
        {
            // Unlike ShowMessage, this opens the window without an owner and adds extra height
            // below the text.
            this.StartPosition = FormStartPosition.CenterScreen;
            // Remove existing controls:
            this.RemoveControls();
            //
            ApplyAutoScaling();
            //
            this.labelMessage.Text = this._utilResource.GetResourceString(message);
            this.labelResourceCount.Visible = false;
            this.Text = this._utilResource.GetResourceString(title);
            //
            this.SetWidthHeightForm(false);
            //
            this.Height += UtilConstants.MarginYControls*2;
            this.Show();
            this.Update();
        } // end of ShowMessage_ExtraLarge
        /// <summary>
        /// Give a message to the user on the screen
        /// </summary>
        public void ShowMessage(Form formParent, string title, string message)
        {
            // Both title and message go through GetResourceString before display; the window is
            // owned by formParent.
            this.StartPosition = FormStartPosition.CenterScreen;
            // Remove existing controls:
            this.RemoveControls();
            //
            ApplyAutoScaling();
            //
            this.labelMessage.Text = this._utilResource.GetResourceString(message);
            this.labelResourceCount.Visible = false;
            this.Text = this._utilResource.GetResourceString(title);
            //
            this.SetWidthHeightForm(false);
            //
            this.Show(formParent);
            this.Update();
        } // end of ShowMessage
        /// <summary>
        /// Shows the player (current player) the result of his trade.
        /// </summary>
        public void ShowTradeCards(Form formParent, GameStateVolatile gsGui, CardCollectionResource kc)
        {
            // Builds a row of the traded cards under the message, then one line with an icon and
            // the resource text that the trade gives, depending on the collection's ResourceType.
            this.StartPosition = FormStartPosition.CenterScreen;
            // Remove existing controls:
            this.RemoveControls();
            //
            ApplyAutoScaling();
            //
            PlayerState ps = gsGui.GetPlayerState(gsGui.PlayerTurn.Player);
            this.labelMessage.Text = ps.Name + " " + this._utilResource.GetResourceString("playertradescards");
            this.Text = this._utilResource.GetResourceString("playertradescardstitle");
            //
            PictureBoxGroupCards pbgC = new PictureBoxGroupCards();
            pbgC.BackColor = Color.Transparent;
            pbgC.HorMargin = 0;
            // Gaps are counted only between cards: three cards give 3 * WidthCardImage + 2 *
            // HorMarginInBetween.
            pbgC.Width = kc.CardsCount * UtilConstants.WidthCardImage + (kc.CardsCount - 1) * pbgC.HorMarginInBetween;
            pbgC.Height = UtilConstants.HeightCardImage;
            pbgC.AddCards(kc.Cards);
            // Position:
            pbgC.Left = this.labelMessage.Left + (this.labelMessage.Width - pbgC.Width) / 2;
            if (pbgC.Left < this.labelMessage.Left)
            {
                pbgC.Left = this.labelMessage.Left;
            }
            pbgC.Top = this.labelMessage.Bottom + UtilConstants.MarginYControls * 2;
            this.Controls.Add(pbgC);
            //
            this.labelResourceCount.Visible = true;
            // Cleared first so that a ResourceType outside the switch leaves the line empty
            // instead of showing stale text.
            this.labelResourceCount.Text = "";
            //
            // Text:
            switch (kc.ResourceType)
            {
                case ResourceType.ArmiesToAdd:
                    this.labelResourceCount.Text = kc.ResourceCount + " " + this._utilResource.GetResourceStringFast("armies");
                    break;
                case ResourceType.ArmiesToMove:
                    this.labelResourceCount.Text = kc.ResourceCount + " " + this._utilResource.GetResourceStringFast("movements");
                    break;
                case ResourceType.ActivationRoad:
                    // A single road gets its own resource string; higher counts use the plural
                    // string with the count filled in.
                    if (kc.ResourceCount == 1)
                    {
                        this.labelResourceCount.Text = UtilString.ConvertString(this._utilResource.GetResourceStringFast("ChangeActivationRoad_1"), true);
                    }
                    else
                    {
                        this.labelResourceCount.Text = UtilString.ConvertString(this._utilResource.GetResourceString("ChangeActivationRoad_Multiple", new string[] { kc.ResourceCount.ToString() }), true);
                    }
                    break;
                case ResourceType.ActivationSeaBelmebex:
                    // Same singular and plural split as the road case.
                    if (kc.ResourceCount == 1)
                    {
                        this.labelResourceCount.Text = UtilString.ConvertString(this._utilResource.GetResourceStringFast("ChangeActivationSeaBelmebex_1"), true);
                    }
                    else
                    {
                        this.labelResourceCount.Text = UtilString.ConvertString(this._utilResource.GetResourceString("ChangeActivationSeaBelmebex_Multiple", new string[] { kc.ResourceCount.ToString() }), true);
                    }
                    break;
            }
            // Add image:
            Image img = null;
            switch (kc.ResourceType)
            {
                case ResourceType.ArmiesToAdd:
                    img = this._utilResource.GetImage("icons/belmebex/army.ico");
                    // Further control:
                    PictureBoxGroupTemplate pbgT = new PictureBoxGroupTemplate();
                    pbgT.BackColor = Color.Transparent;
                    pbgT.Height = img.Height;
                    pbgT.HorMargin = 0;
                    pbgT.HorMarginInBetween = 1;
                    // The group is never wider than ten icon slots, while the loop below still
                    // adds one image per ResourceCount.
                    if (kc.ResourceCount <= 10)
                    {
                        // With a 16-pixel-wide icon and a count of 3, the width is 0 + 3 * (16 +
                        // 1) = 51.
                        pbgT.Width = pbgT.HorMargin * 2 + kc.ResourceCount * (img.Width + pbgT.HorMarginInBetween);
                    }
                    else
                    {
                        pbgT.Width = pbgT.HorMargin * 2 + 10 * (img.Width + pbgT.HorMarginInBetween);
                    }
                    pbgT.Left = this.labelMessage.Left;
                    // Add images:
                    for (int i = 0; i < kc.ResourceCount; i++)
                    {
                        pbgT.AddImage(img, null);
                    }
                    // Add control:
                    this.Controls.Add(pbgT);
                    // Set label position:
                    this.labelResourceCount.Left = pbgT.Right + UtilConstants.MarginXControls * 2;
                    // The label's Top has to be set before the next line, which centres the icon
                    // group vertically on the label's height.
                    this.labelResourceCount.Top = pbgC.Bottom + UtilConstants.MarginYControls * 2;
                    // Set position image:
                    pbgT.Top = this.labelResourceCount.Top + (this.labelResourceCount.Height - pbgT.Height) / 2;
                    break;
                case ResourceType.ArmiesToMove:
                    img = this._utilResource.GetImage("images/belmebex/resourcetypes/movearmies.png");
                    break;
                case ResourceType.ActivationRoad:
                    img = this._utilResource.GetImage("images/belmebex/resourcetypes/roads.png");
                    break;
                case ResourceType.ActivationSeaBelmebex:
                    img = this._utilResource.GetImage("images/belmebex/resourcetypes/belmebexs.png");
                    break;
                default:
                    break;
            }
            // Image for PictureBox:
            if (kc.ResourceType == ResourceType.ArmiesToMove || kc.ResourceType == ResourceType.ActivationRoad || kc.ResourceType == ResourceType.ActivationSeaBelmebex)
            {
                // The three image-based types get one auto-sized picture; ArmiesToAdd was already
                // handled by the icon group, and any other type leaves img null and adds no
                // picture.
                PictureBoxTemplate pbt = new PictureBoxTemplate();
                pbt.BackColor = Color.Transparent;
                pbt.SizeMode = PictureBoxSizeMode.AutoSize;
                pbt.Image = img;
                pbt.Left = this.labelMessage.Left + UtilConstants.MarginXControls;
                this.Controls.Add(pbt);
                // As in the ArmiesToAdd case, the label goes right of the image and below the
                // cards row before the image is centred on it.
                this.labelResourceCount.Left = pbt.Right + UtilConstants.MarginXControls * 2;
                this.labelResourceCount.Top = pbgC.Bottom + UtilConstants.MarginYControls * 2;
                // Set position image:
                pbt.Top = this.labelResourceCount.Top + (this.labelResourceCount.Height - pbt.Height) / 2;
            }
            //
            this.SetWidthHeightForm(true);
            // labelResourceCount is visible in this method, so it is counted when sizing the
            // window.
            this.Show(formParent);
            this.Update();
        } // end of ShowTradeCards
        /// <summary>
        /// cards is handed straight to the card group, and showFronts picks between card faces and
        /// backs; one card selects the singular title and text, anything else the plural ones with
        /// the count.
        /// </summary>
        public void ShowReceiveCards(Form formParent, int[] cards, bool showFronts)
        {
            this.StartPosition = FormStartPosition.CenterScreen;
            // Remove existing controls:
            this.RemoveControls();
            //
            ApplyAutoScaling();
            //
            if (cards.Length == 1)
            {
                this.labelMessage.Text = this._utilResource.GetResourceStringFast("youreceiveanewcard");
                this.Text = this._utilResource.GetResourceStringFast("youreceiveanewcardtitle");
            }
            else
            {
                this.labelMessage.Text = this._utilResource.GetResourceString("youreceivenewcards", new string[] { cards.Length.ToString() });
                this.Text = this._utilResource.GetResourceStringFast("youreceivenewcardstitle");
            }
            //
            PictureBoxGroupCards pbgC = new PictureBoxGroupCards();
            pbgC.BackColor = Color.Transparent;
            pbgC.HorMargin = 0;
            // Same width rule as in ShowTradeCards: one gap fewer than the number of cards.
            pbgC.Width = cards.Length * UtilConstants.WidthCardImage + (cards.Length - 1) * pbgC.HorMarginInBetween;
            pbgC.Height = UtilConstants.HeightCardImage;
            pbgC.AddCards(cards);
            pbgC.ShowFronts = showFronts;
            // Position:
            pbgC.Left = this.labelMessage.Left + (this.labelMessage.Width - pbgC.Width) / 2;
            if (pbgC.Left < this.labelMessage.Left)
            {
                pbgC.Left = this.labelMessage.Left;
            }
            pbgC.Top = this.labelMessage.Bottom + UtilConstants.MarginYControls * 2;
            this.Controls.Add(pbgC);
            //
            this.labelResourceCount.Visible = false;
            //
            this.SetWidthHeightForm(false);
            this.Show(formParent);
            this.Update();
        } // end of ShowReceiveCards
        /// <summary>
        /// Lists each continent held by the current player, with army icons, without showing more
        /// icons in total than the player's ContReinforcements.
        /// </summary>
        public void ShowContReinforcements(Form formParent, GameStateVolatile gsGui)
        {
            this.StartPosition = FormStartPosition.CenterScreen;
            // Remove existing controls:
            this.RemoveControls();
            //
            ApplyAutoScaling();
            //
            PlayerState ps = gsGui.GetPlayerState(gsGui.PlayerTurn.Player);
            int totalCount = ps.ContReinforcements;
            // A local human player is addressed directly, while any other player is named; the
            // words army and armies are passed in literally and chosen by count.
            if (gsGui.LocalPlayersHuman.Contains(gsGui.PlayerTurn.Player))
            {
                this.labelMessage.Text = this._utilResource.GetResourceString("youreceivecontarmies", new string[] { totalCount.ToString(), totalCount == 1 ? "army" : "armies" });
            }
            else
            {
                this.labelMessage.Text = this._utilResource.GetResourceString("playerreceivescontarmies", new string[] { ps.Name, totalCount.ToString(), totalCount == 1 ? "army" : "armies" });
            }
            this.Text = this._utilResource.GetResourceString("playerreceivescontarmiestitle");
            //
            int maxX = 0;
            // Each continent row starts at the Bottom of the previous row's label, beginning just
            // under the message.
            int y = this.labelMessage.Bottom + UtilConstants.MarginYControls;
            int remainingArmies = totalCount;
            for (int i = 0; i < ps.Continents.Count; i++)
            {
                ContinentState cs = gsGui.GetContinentState(ps.Continents[i]);
                // Information continent:
                LabelTemplate labelName = new LabelTemplate();
                labelName.Font = this.labelMessage.Font;
                labelName.AutoSize = true;
                labelName.TextAlign = ContentAlignment.MiddleLeft;
                labelName.Text = cs.Name;
                labelName.Left = this.labelMessage.Left;
                labelName.Top = y;
                this.Controls.Add(labelName);
                // Group army:
                Image image = this._utilResource.GetImage("icons/belmebex/army.ico");
                PictureBoxGroupTemplate pbgT = new PictureBoxGroupTemplate();
                pbgT.BackColor = Color.Transparent;
                pbgT.Height = image.Height;
                pbgT.Left = this.labelMessage.Left;
                pbgT.HorMargin = 0;
                pbgT.HorMarginInBetween = 1;
                // Left is only provisional here; all groups are moved right of the widest
                // continent name after the loop.
                pbgT.Top = (labelName.Height - pbgT.Height) / 2 + labelName.Top;
                int armies = cs.Armies;
                // Icons are drawn from a shared remainder: with 5 reinforcements and continents
                // worth 3 and 4, the rows get 3 and 2 icons.
                if (armies > remainingArmies)
                {
                    armies = remainingArmies;
                }
                for (int j = 0; j < armies; j++)
                {
                    pbgT.AddImage(image, null);
                }
                remainingArmies = remainingArmies - armies;
                this.Controls.Add(pbgT);
                //
                y = labelName.Bottom;
                // Check maximum width:
                if (labelName.Width > maxX)
                {
                    maxX = labelName.Width;
                }
            } // end
            // Change PictureBox left, width
            int left = this.labelMessage.Left + maxX + UtilConstants.MarginXControls;
            int width = this.labelMessage.Width - left;
            // Every PictureBoxGroupTemplate present at this point was added by the loop above,
            // because RemoveControls cleared the earlier ones.
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (this.Controls[i] is PictureBoxGroupTemplate)
                {
                    PictureBoxGroupTemplate pbg = (PictureBoxGroupTemplate)this.Controls[i];
                    pbg.Left = left;
                    pbg.Width = width;
                }
            }
            //
            this.labelResourceCount.Visible = false;
            //
            this.SetWidthHeightForm(false);
            //
            this.Show(formParent);
            this.Update();
        } // end of ShowContReinforcements
        // Events //
        private void _timer_Tick(object sender, EventArgs e)
        {
            // When reached from a thread other than the form's, the call is marshalled back onto
            // the form's thread through Invoke; the body does nothing else.
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(_timer_Tick), new object[] { sender, e });
            }
        } // end of _timer_Tick
        #region Events Form Overrides
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }
        /// <summary>
        /// Escape sets Cancel and Return sets OK; the base handler is called afterwards for every
        /// key.
        /// </summary>
        protected override void OnKeyUpSafe(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else if (e.KeyCode == Keys.Return)
            {
                this.DialogResult = DialogResult.OK;
            }
            base.OnKeyUpSafe(e);
        } // end of OnKeyUpSafe
        #endregion Events Form Overrides
    } // end of FormInformation
} // end of Belmebex.GuiReusable.Forms
