/*
 * Shows a game's continents as a sorted three-column list: name, a colour swatch for continent and
 * owner, and army count. Assigning GSGui unsubscribes and clears whatever the previous state set
 * up. If the new state qualifies, it then builds the columns, fills the rows and subscribes to
 * object-modification and move-jump events. In fog-of-war games that are not replays, only
 * currently explored continents are listed, and rows come and go as exploration changes. _csAdded
 * holds one flag per continent Index, marks which continents have a row, and every add and remove
 * keeps it in step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Belmebex.GuiReusable
{
    public class GlacialListUserControlContinentGame : Belmebex.GuiTemplates.UserControls.GlacialListUserControl
    {
        public new Belmebex.Game.GameStateVolatile GSGui {
            get { return _gsGui;}
            set 
            { 
                // Layout is suspended for the whole swap and resumed at the end even when the new
                // value is not usable.
                GlacialList.SuspendLayout();
                // The old state is checked with the same predicate that decided subscription, so
                // it is only unsubscribed if it passed that check.
                if (UseGSGui(_gsGui))
                {
                    _gsGui.GSVolObjModifiedIntValue -= new Belmebex.Game.GameStateVolatile.EventHandlerGSVolObjModifiedIntValue(_gsGui_GSVolObjModifiedIntValue);
                    _gsGui.GotoMoveEnded -= new Belmebex.Game.GameStateVolatile.EventHandlerGotoMove(_gsGui_GotoMoveEnded);
                    this.GlacialList.Items.Clear();
                    this.GlacialList.Columns.Clear();
                    _csAdded = null;
                }
                _gsGui = value;
                if (UseGSGui(_gsGui)) 
                {
                    // Sized by ContinentsCount because continent Index values index it directly.
                    _csAdded = new bool[_gsGui.ContinentsCount];
                    for (int i = 0; i < _csAdded.Length; i++)
                        _csAdded[i] = false;
                    AddColumns();
                    // Replays list every continent even under fog of war.
                    if (_gsGui.IsFOWGame && !_gsGui.Replay)
                    {
                        for (int i = 0; i < _gsGui.ContinentsCount; i++)
                        {
                            Belmebex.Game.ContinentStateFOW cs = (Belmebex.Game.ContinentStateFOW)_gsGui.GetContinentState(i);
                            if (cs.FOWStatusDisplay == Belmebex.Game.FOWStatusType.CurrentlyExplored)
                                AddContinentState(cs);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < _gsGui.ContinentsCount; i++)
                        {
                            Belmebex.Game.ContinentState cs = _gsGui.GetContinentState(i);
                            AddContinentState(cs);
                        }
                    }
                    // Rows go in by index order, so a single sort afterwards puts them in comparer
                    // order.
                    GlacialList.SortItems(_comparer, GlacialComponents.Controls.SortDirections.Ascending);
                    _gsGui.GSVolObjModifiedIntValue += new Belmebex.Game.GameStateVolatile.EventHandlerGSVolObjModifiedIntValue(_gsGui_GSVolObjModifiedIntValue);
                    _gsGui.GotoMoveEnded += new Belmebex.Game.GameStateVolatile.EventHandlerGotoMove(_gsGui_GotoMoveEnded);
                    // Rows are drawn only once for the control's lifetime, on the first usable
                    // state.
                    if (!_drawRowsDone)
                    {
                        GlacialList.DrawRows(this.CreateGraphics());
                        _drawRowsDone = true;
                    }
                }
                GlacialList.ResumeLayout();
            }
        }
        private Belmebex.Game.GameStateVolatile _gsGui = null;
        private IComparerContinentGame _comparer = new IComparerContinentGame();

        private bool[] _csAdded = null;
        private bool _drawRowsDone = false;

        public GlacialListUserControlContinentGame()
        {
            // The resource string is read only at runtime, which keeps the designer from doing the
            // lookup.
            if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
                TextPictureBox = UtilResource.GetResourceString("Continents").ToUpper();
        }

        /// <summary>
        /// Null gives false and a started game gives true; an unstarted game is used only if it is
        /// not fog of war. For example, an unstarted fog-of-war game gives false, so the list stays
        /// empty.
        /// </summary>
        private bool UseGSGui(Belmebex.Game.GameStateVolatile gsGui)
        {
            if (gsGui == null)
                return false;
            if (gsGui.Started)
                return true;
            return !gsGui.IsFOWGame;
        }

        private void AddColumns()
        {
            GlacialComponents.Controls.GLColumn column1 = new GlacialComponents.Controls.GLColumn();
            column1.WidthRelative = 1.0F;
            column1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;

            GlacialComponents.Controls.GLColumn column2 = new GlacialComponents.Controls.GLColumn();
            column2.Width = Belmebex.GlobalUtil.UtilConstants.WidthIconColumn;

            // The army column is as many digits wide as the longest count at build time, at least
            // 1; counts 3, 12 and 7 give 2. Larger counts that appear later do not widen it.
            int colum3WidthChars = 1;
            for (int i = 0; i < _gsGui.ContinentsCount; i++)
            {
                Belmebex.Game.ContinentState cs = _gsGui.GetContinentState(i);
                if (cs.Armies.ToString().Length > colum3WidthChars)
                    colum3WidthChars = cs.Armies.ToString().Length;
            }
            GlacialComponents.Controls.GLColumn column3 = new GlacialComponents.Controls.GLColumn();
            column3.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            column3.WidthDigits = colum3WidthChars;
            GlacialList.Columns.AddRange(new GlacialComponents.Controls.GLColumn[] { column1, column2, column3 });
        }

        private Bitmap CreateImage(Belmebex.Game.ContinentState continentState)
        {
            // The swatch is 4 pixels shorter than a row and no wider than the icon column;
            // ItemHeight 20 with a 12-pixel column gives 12 by 16.
            int imageHeight = GlacialList.ItemHeight - 4;
            int imageWidth = (imageHeight > GlacialList.Columns[1].Width) ? GlacialList.Columns[1].Width : imageHeight;

            Bitmap img = new Bitmap(imageWidth, imageHeight);
            Graphics g = Graphics.FromImage(img);

            System.Drawing.Brush colorBrush = new System.Drawing.SolidBrush(continentState.Continent.Color);

            // With Player equal to Int32.MinValue the swatch is plain continent colour. Otherwise
            // it is filled with the player's colour and then the continent colour is drawn inset
            // by 2 pixels, leaving a 2-pixel player border.
            if (continentState.Player == Int32.MinValue)
            {
                g.FillRectangle(colorBrush, 0, 0, imageWidth, imageHeight);
            }
            else
            {
                Brush b = new SolidBrush(_gsGui.GetPlayerDescription(continentState.Player).Color);
                g.FillRectangle(b, 0, 0, imageWidth, imageHeight);
                g.FillRectangle(colorBrush, 2, 2, imageWidth - 4, imageHeight - 4);
            }
            return img;
        }

        private void AddContinentState(Belmebex.Game.ContinentState continentState)
        {
            GlacialComponents.Controls.GLItem item = new GlacialComponents.Controls.GLItem();

            item.ForeColor = System.Drawing.Color.Black;

            // Sub-item order must match AddColumns (name, swatch control, army text), because
            // ModifyContinentState reaches the swatch and the count by positions 1 and 2.
            GlacialComponents.Controls.GLSubItem subitem1 = new GlacialComponents.Controls.GLSubItem();
            subitem1.Text = continentState.Name;
            item.SubItems.Add(subitem1);

            GlacialComponents.Controls.GLSubItem subitem2 = new GlacialComponents.Controls.GLSubItem();
            Belmebex.GuiTemplates.Controls.PictureBoxTemplate pb = new Belmebex.GuiTemplates.Controls.PictureBoxTemplate();
            pb.BackColor = System.Drawing.Color.Transparent;
            pb.SizeMode = PictureBoxSizeMode.CenterImage;
            pb.Width = GlacialList.Columns[1].Width;
            pb.Height = GlacialList.ItemHeight;
            pb.Image = CreateImage(continentState);
 
            subitem2.Control = pb;
            item.SubItems.Add(subitem2);

            GlacialComponents.Controls.GLSubItem subitem3 = new GlacialComponents.Controls.GLSubItem();
            subitem3.Text = continentState.Armies.ToString();
            item.SubItems.Add(subitem3);

            // The Tag holds the state so rows can be matched back by Index.
            item.Tag = continentState;
            this.GlacialList.Items.Add(item);
            _csAdded[continentState.Index] = true;
        }

        private void RemoveContinentState(Belmebex.Game.ContinentState continentState)
        {
            // The index advances only when nothing is removed, because removing shifts later items
            // down; every row with a matching Index goes.
            for (int i = 0; i < this.GlacialList.Items.Count; )
            {
                GlacialComponents.Controls.GLItem item = this.GlacialList.Items[i];
                if (((Belmebex.Game.ContinentState)item.Tag).Index == continentState.Index)
                    this.GlacialList.Items.Remove(i);
                else
                    i++;
            }
            // The flag is cleared even when no row matched.
            _csAdded[continentState.Index] = false;
        }

        private void ModifyContinentState(Belmebex.Game.ContinentState continentState)
        {
            // Refreshes the swatch and army text in place without re-sorting.
            for (int i = 0; i < this.GlacialList.Items.Count; i++)
            {
                GlacialComponents.Controls.GLItem item = this.GlacialList.Items[i];
                if (((Belmebex.Game.ContinentState)item.Tag).Index == continentState.Index)
                {
                    ((Belmebex.GuiTemplates.Controls.PictureBoxTemplate)item.SubItems[1].Control).Image = CreateImage(continentState);
                    item.SubItems[2].Text = continentState.Armies.ToString();
                    GlacialList.Invalidate();
                }
            }
        }

        private void _gsGui_GSVolObjModifiedIntValue(object obj, int modificationType, int modificationValue)
        {
            // Only ContinentState objects are handled, and only the Player and FOWStatusDisplay
            // modification types; other types leave the list alone.
            if (obj is Belmebex.Game.ContinentState)
            {
                Belmebex.Game.ContinentState cs = (Belmebex.Game.ContinentState)obj;
                switch ((Belmebex.Game.ContinentStateModificationType)modificationType)
                {
                    case Belmebex.Game.ContinentStateModificationType.Player:
                        // Unlisted continents have no row to refresh.
                        if (_csAdded[cs.Index])
                            ModifyContinentState(cs);
                        break;
                    case Belmebex.Game.ContinentStateModificationType.FOWStatusDisplay:
                        // This cast assumes that FOWStatusDisplay changes come only from
                        // ContinentStateFOW objects.
                        Belmebex.Game.ContinentStateFOW csFOW = (Belmebex.Game.ContinentStateFOW)obj;
                        // An added row needs a re-sort; removing a row leaves the rest in order.
                        if (csFOW.FOWStatusDisplay == Belmebex.Game.FOWStatusType.CurrentlyExplored && !_csAdded[csFOW.Index])
                        {
                            AddContinentState(csFOW);
                            GlacialList.SortItems(_comparer, GlacialComponents.Controls.SortDirections.Ascending);
                        }
                        else if (csFOW.FOWStatusDisplay == Belmebex.Game.FOWStatusType.NeverExplored)
                        {
                            RemoveContinentState(csFOW);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Does nothing when enableGUIMoveEvents is true; when it is false, the whole list is
        /// brought in line with the current state.
        /// </summary>
        private void _gsGui_GotoMoveEnded(int newLastMove, bool enableGUIMoveEvents)
        {
            if (!enableGUIMoveEvents)
            {
                if (_gsGui.IsFOWGame && !_gsGui.Replay)
                {
                    bool added = false;
                    for (int i = 0; i < _gsGui.ContinentsCount; i++)
                    {
                        Belmebex.Game.ContinentStateFOW cs = (Belmebex.Game.ContinentStateFOW)_gsGui.GetContinentState(i);
                        // Each continent is checked against its flag: explored but unlisted is
                        // added, never explored but listed is removed, and any other listed
                        // continent is refreshed. A sort follows only if something was added.
                        if (cs.FOWStatusDisplay == Belmebex.Game.FOWStatusType.CurrentlyExplored && !_csAdded[cs.Index])
                        {
                            AddContinentState(cs);
                            added = true;
                        }
                        else if (cs.FOWStatusDisplay == Belmebex.Game.FOWStatusType.NeverExplored && _csAdded[cs.Index])
                            RemoveContinentState(cs);
                        else if (_csAdded[cs.Index])
                            ModifyContinentState(cs);
                    }
                    if (added)
                        GlacialList.SortItems(_comparer, GlacialComponents.Controls.SortDirections.Ascending);
                }
                else
                {
                    // Every continent is listed in this mode, so each one is refreshed; a
                    // continent without a row simply matches nothing.
                    for (int i = 0; i < _gsGui.ContinentsCount; i++)
                    {
                        Belmebex.Game.ContinentState cs = _gsGui.GetContinentState(i);
                        ModifyContinentState(cs);
                    }
                }
            }
        }
    }
}
