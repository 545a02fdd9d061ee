/*
 * Wraps a Style2 attribute node in a public style object that exposes colors, fonts, alignment,
 * images, borders and cell-condition rules as properties. Setters write one attribute into Node
 * and most then raise StyleModified with the matching AttributeFlags bit, unless events are
 * switched off, as in copies made by Clone2; Reset methods remove only the locally set attribute.
 * Copy helpers walk the parent chain of a node to build a flag mask, which CopyAttributes then
 * applies one attribute at a time. Drawing calls either use the owner frame's theme renderer for
 * plain Control-colored backgrounds or hand the work to Node. For XML loading, the protected
 * parent, me and image-index properties record names and indexes, and AttachFrame later resolves
 * them against a frame's style set and image list, replacing Node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using C1.Win.List.Localization;
using C1.Win.List.ListBase;
using C1.Win.List.Styles;

namespace C1.Win.List
{
	/// <summary>
	/// Represents a named formatting style.
	/// </summary>
	/// <remarks>
	/// <para> Through the style object, you may change the look of a portion of a C1Listbox,
	/// such as its background color, text color, border, fonts, etc.</para>
	/// </remarks>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class Style : IDisposable
	{
        /// <summary>
        /// Frame that owns this style; the drawing methods, CopyInheritedAttributes and the
        /// image-index getters dereference it, so it has to be set before any of those run.
        /// </summary>
        internal ListBase.Frame OwnerFrame;
        /// <summary>
        /// When true, the Name setter throws instead of accepting a new name.
        /// </summary>
        internal bool IsBuiltIn = false;
        /// <summary>
        /// Attribute node holding this style's own values and its link to a parent node; Data
        /// returns this same reference, and every property reads and writes through it.
        /// </summary>
        internal Style2 Node;
        /// <summary>
        /// Border wrapper over Node; the node-based and copy constructors and AttachFrame subscribe
        /// OnBorderChanged to it, so border edits surface as StyleModified with the Border flag.
        /// </summary>
        private CellBorders _borders; 
        private bool _disposed = false;
        /// <summary>
        /// Background image index read from XML and kept until AttachFrame looks it up; AttachFrame
        /// uses it only when it is greater than 0 and below the image list count.
        /// </summary>
        private int _backimgIdx = 0;
        /// <summary>
        /// Foreground image index read from XML, resolved by AttachFrame under the same rule as the
        /// background index.
        /// </summary>
        private int _foreimgIdx = 0;

        /// <summary>
        /// Gives a standalone node and a borders wrapper with no change subscription; OwnerFrame
        /// stays null until it is assigned or AttachFrame runs.
        /// </summary>
        public Style()
		{
            Node = new Style2();
            _borders = new CellBorders(Node);
        }
        internal Style(View frm)
        {
        }
        /// <summary>
        /// Stores only the frame; Node and the borders wrapper stay null until something assigns
        /// them.
        /// </summary>
        internal Style(Frame frm)
        {
            OwnerFrame = frm;
        }
        /// <summary>
        /// Wraps an existing node without copying it, so edits made through this style change that
        /// same node object.
        /// </summary>
        internal Style(Style2 attrs, Frame frm)
		{
            _eventenabled = true;
            // ParentName and StyleName are only consumed by AttachFrame, so they start empty for
            // styles built around a live node.
            ParentName = string.Empty;
            StyleName = string.Empty;
            OwnerFrame = frm;
            Node = attrs;
            _borders = new CellBorders(attrs);
            _borders.BorderChanged += new BordersChangedHandler(this.OnBorderChanged);
        }
        /// <summary>
        /// Asks the source node's context to clone it, passing the source's parent, so the copy
        /// gets its own attribute storage but hangs off the same parent as the source.
        /// </summary>
        internal Style(Style copyfrom)
        {
            _eventenabled = true;
            ParentName = string.Empty;
            StyleName = string.Empty;
            OwnerFrame = copyfrom.OwnerFrame;

            Style2 lfrom = copyfrom.Node;
            Style2 lto = lfrom.Context.CloneStyle(null, lfrom, lfrom.GetParent());
            Node = lto;
            // A border set locally on the source is written again onto the clone, so the clone
            // holds that border value as its own attribute.
            if (lfrom.HasAttribute(AttributeFlags.Border))
            {
                lto.SetAttribute(AttributeFlags.Border, lfrom.GetAttribute(AttributeFlags.Border));
            }

            // A new borders wrapper is built over the cloned node rather than sharing the source's
            // wrapper, so border edits on the copy report to this style only.
            _borders = new CellBorders(Node);
            _borders.BorderChanged += new BordersChangedHandler(this.OnBorderChanged);
		}

        /// <summary>
        /// Performs the same copy, then replaces the frame taken from the source with frm.
        /// </summary>
        internal Style(Style copyfrom, Frame frm) : this(copyfrom)
        {
            OwnerFrame = frm;
        }

		#region Dispose
		/// <summary>
		/// Releases the unmanaged resources and optionally releases the managed resources. 
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}


        /// <summary>
        /// Releases the unmanaged resources and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"> If true, releases both managed and unmanaged resources, otherwise releases unmanaged resources. </param>
        public virtual void Dispose(bool disposing)
        {
            // Cleanup runs only once; later calls skip straight past it.
            if (!this._disposed)
            {
                if (disposing)
                {
                    // remove this style from frame's style list
                    Data.Context.RemoveStyle(Data);
                    // Removing a newly created delegate works because delegates compare equal by
                    // target and method, so this unhooks the handler added at construction.
                    _borders.BorderChanged -= new BordersChangedHandler(this.OnBorderChanged);
                }
                this._disposed = true;
            }
        }
		#endregion

		/// <summary>
		/// Makes a detached working copy: the node is cloned with Style2.Clone, borders are cloned
		/// onto that node, and events are switched off so edits to the copy never raise
		/// StyleModified.
		/// </summary>
		internal Style Clone2()
		{
            Style s = new Style();
            s.OwnerFrame = this.OwnerFrame;
            s.Node = Data.Clone();
            s._borders = _borders.Clone(s.Node);
            s._eventenabled = false;
            return s;
        }

        /// <summary>
        /// Registers a new style under newName in the source node's context, passing the source
        /// node to AddStyle, and wraps the result for the same owner frame.
        /// </summary>
        internal static Style CreateDerived(string newName, Style copyfrom)
        {
            Style2 attrs = copyfrom.Node;
            return new Style(attrs.Context.AddStyle(newName, attrs), copyfrom.OwnerFrame);
        }

        /// <summary>
        /// Works like CreateDerived but passes copyfrom's parent node to AddStyle instead of
        /// copyfrom's node; if copyfrom has no parent, the Context access throws
        /// NullReferenceException.
        /// </summary>
        internal static Style CreateInParent(string name, Style copyfrom)
        {
            return new Style(copyfrom.Parent.Context.AddStyle(name, copyfrom.Parent), copyfrom.OwnerFrame);
        }

        /// <summary>
        /// Converts the name of this <see cref="Style"/> to a human-readable string.
        /// </summary>
        /// <returns> A string that represents the name of this <see cref="Style"/>.</returns>
        public override string ToString()
		{
			return "";
		}

        /// <summary>
        /// Same reference as Node; most members read through Data and the drawing code through
        /// Node, with no difference in effect.
        /// </summary>
        internal Style2 Data
        {
            get { return Node; }
        }

        /// <summary>
        /// Reads or reassigns the parent node of Node; the getter returns null when Node is the top
        /// of its chain.
        /// </summary>
        internal Style2 Parent
        {
            get { return (Node.GetParent()); }
            set { Node.AssignParent(value); }
        }

        /// <summary>
        /// Union of ActiveFlags over Node and every ancestor. Example: Node sets Font, its parent
        /// BackColor and the root ForeColor, giving Font|BackColor|ForeColor.
        /// </summary>
        private AttributeFlags _flags
        {
            get
            {
                AttributeFlags flags = 0;
                Style2 attr = Data;
                while (attr != null)
                {
                    flags |= attr.ActiveFlags;
                    attr = attr.GetParent();
                }
                return flags;
            }
        }

        internal SizeF MeasureText(Graphics g, string text, SizeF layoutSize)
        {
            return Data.MeasureTextSize (g, text, layoutSize);
        }

		/// <summary>
		/// Gets the borders around a cell to which this style has been assigned.  A style specifies the width of the
		/// four sides around a cell via an instance of <see cref="CellBorders"/>.
		/// </summary>
		/// <remarks>
		/// The width of each of the sides around a cell may be adjusted independently via the four properties of this class.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CellBorders Borders
		{
            get { return this._borders; }
		}

        /// <summary>
        /// Unions ActiveFlags of each node in the chain that still has a parent, so the topmost
        /// node is left out. Example: Node(Font) -&gt; parent(BackColor) -&gt; root(ForeColor)
        /// yields Font|BackColor; a node with no parent yields 0.
        /// </summary>
        private AttributeFlags getFlagsExceptBottom()
        {
            AttributeFlags flags = 0;
            Style2 attrs = Node;
            Style2 parent;
            while (attrs != null)
            {
                parent = attrs.GetParent();
                if (parent != null)
                {
                    flags |= attrs.ActiveFlags;
                }
                attrs = parent;
            }
            return flags;
        }

        /// <summary>
        /// Copies only the base style's local attributes; for the two images it also clears this
        /// style's own image through the setter when the base has none locally, so afterwards both
        /// images match the base's local state and StyleModified fires for each one cleared.
        /// </summary>
        internal void CopyFrom(Style baseStyle)
        {
            AttributeFlags flags = baseStyle.Node.ActiveFlags;
            this.CopyAttributes(baseStyle, flags);
            if ((flags & AttributeFlags.BackgroundImage) == 0)
                this.BackgroundImage = null;
            if ((flags & AttributeFlags.ForegroundImage) == 0)
                this.ForegroundImage = null;
        }
        
        /// <summary>
        /// For each flag present in styleFlags, reads that attribute from the source node and
        /// writes it into Node as a local value; flags outside the mask leave Node untouched, and
        /// no StyleModified event is raised for any of it.
        /// </summary>
        internal void CopyAttributes(Style baseStyle, AttributeFlags styleFlags)
        {
            Style2 src = baseStyle.Node;

            if ((styleFlags & AttributeFlags.BackColor) != 0)
            {
                Node.SetAttribute(AttributeFlags.BackColor, src.GetAttribute(AttributeFlags.BackColor));
            }

            if ((styleFlags & AttributeFlags.ForeColor) != 0)
            {
                Node.SetAttribute(AttributeFlags.ForeColor, src.GetAttribute(AttributeFlags.ForeColor));
            }

            if ((styleFlags & AttributeFlags.Opaque) != 0)
            {
                Node.SetAttribute(AttributeFlags.Opaque, src.GetAttribute(AttributeFlags.Opaque));
           }

            if ((styleFlags & AttributeFlags.Font) != 0)
            {
                Node.SetAttribute(AttributeFlags.Font, src.GetAttribute(AttributeFlags.Font));
            }

            if ((styleFlags & AttributeFlags.Trimming) != 0)
            {
                Node.SetAttribute(AttributeFlags.Trimming, src.GetAttribute(AttributeFlags.Trimming));
            }

			if ((styleFlags & AttributeFlags.Wrap) != 0)
			{
				Node.SetAttribute(AttributeFlags.Wrap, src.GetAttribute(AttributeFlags.Wrap));
			}
			
			if ((styleFlags & AttributeFlags.Margins) != 0)
			{
				Node.SetAttribute(AttributeFlags.Margins, src.GetAttribute(AttributeFlags.Margins));
			}
			
			if ((styleFlags & AttributeFlags.Padding) != 0)
			{
				Node.SetAttribute(AttributeFlags.Padding, src.GetAttribute (AttributeFlags.Padding));
			}
			
			if ((styleFlags & AttributeFlags.Border) != 0)
			{
				Node.SetAttribute(AttributeFlags.Border, src.GetAttribute(AttributeFlags.Border));
			}

			if ((styleFlags & AttributeFlags.AlignHorz) != 0)
			{
				Node.SetAttribute(AttributeFlags.AlignHorz, src.GetAttribute(AttributeFlags.AlignHorz));
			}

			if ((styleFlags & AttributeFlags.AlignVert) != 0)
			{
				Node.SetAttribute(AttributeFlags.AlignVert, src.GetAttribute(AttributeFlags.AlignVert));
			}
			
			if ((styleFlags & AttributeFlags.AlignImage) != 0)
			{
				Node.SetAttribute(AttributeFlags.AlignImage, src.GetAttribute(AttributeFlags.AlignImage));
			}

			if ((styleFlags & AttributeFlags.Spacing) != 0)
			{
				Node.SetAttribute(AttributeFlags.Spacing, src.GetAttribute(AttributeFlags.Spacing));
			}
			if ((styleFlags & AttributeFlags.BackgroundImage) != 0)
			{
				Node.SetAttribute(AttributeFlags.BackgroundImage, src.GetAttribute(AttributeFlags.BackgroundImage));
			}

			if ((styleFlags & AttributeFlags.ForegroundImage) != 0)
			{
				Node.SetAttribute(AttributeFlags.ForegroundImage, src.GetAttribute(AttributeFlags.ForegroundImage));
			}

			if ((styleFlags & AttributeFlags.ForegroundImagePos) != 0)
			{
				Node.SetAttribute(AttributeFlags.ForegroundImagePos, src.GetAttribute(AttributeFlags.ForegroundImagePos));
			}

			if ((styleFlags & AttributeFlags.Locked) != 0)
			{
				Node.SetAttribute(AttributeFlags.Locked, src.GetAttribute(AttributeFlags.Locked));
			}

			if ((styleFlags & AttributeFlags.CellCondition) != 0)
			{
				Node.SetAttribute(AttributeFlags.CellCondition, src.GetAttribute(AttributeFlags.CellCondition));
			}
			
			if ((styleFlags & AttributeFlags.Alpha) != 0)
			{
				Node.SetAttribute(AttributeFlags.Alpha, src.GetAttribute(AttributeFlags.Alpha));
			}

			if ((styleFlags & AttributeFlags.GammaCorrection) != 0)
			{
				Node.SetAttribute(AttributeFlags.GammaCorrection, src.GetAttribute(AttributeFlags.GammaCorrection));
			}

			if ((styleFlags & AttributeFlags.GradientMode) != 0)
			{
				Node.SetAttribute(AttributeFlags.GradientMode, src.GetAttribute(AttributeFlags.GradientMode));
            }

            if ((styleFlags & AttributeFlags.BackColor2) != 0)
            {
                Node.SetAttribute(AttributeFlags.BackColor2, src.GetAttribute(AttributeFlags.BackColor2));
            }
		}

        internal bool HasAttribute(AttributeFlags var)
        {
            return (Data.HasAttribute(var));
        }

        /// <summary>
        /// Attributes that only this style sets are kept, because CopyAttributes leaves flags
        /// outside the mask alone.
        /// </summary>
        internal void CopyAllFrom(Style other)
        {
            // override all attributes defined in other style.
            CopyAttributes(other, other.Data.activeFlags);
        }

        /// <summary>
        /// Builds a mask from parentStyle's local flags and copies those attributes from
        /// parentStyle's node. With chkParent false it walks parentStyle's whole chain, adding each
        /// non-root node's flags plus, when OwnerFrame._styles has a style under that node's name,
        /// that style's getFlagsExceptBottom mask. With chkParent true it adds only the mask of the
        /// frame style named like parentStyle's own node.
        /// </summary>
        internal void CopyInheritedAttributes(Style parentStyle, bool chkParent)
        {
            Style2 attrs = parentStyle.Node;
            AttributeFlags apply = attrs.ActiveFlags;
            Style2 parent;
            if (!chkParent)
            {
                // inherit attributes from the whole parent chain of parentStyle
                while (attrs != null)
                {
                    parent = attrs.GetParent();
                    if (parent != null)
                    {
                        apply |= attrs.ActiveFlags;
                        // A name with no style in the frame's collection yields null here and
                        // contributes nothing.
                        Style styleOfFrame = OwnerFrame._styles[attrs.Name];
                        if (styleOfFrame != null)
                            apply |= styleOfFrame.getFlagsExceptBottom();
                    }
                    attrs = parent;
                }
            }
            else
            {
                // The name is checked for null before it is used as a key into the frame's style
                // collection.
                if (attrs.Name != null && OwnerFrame._styles[attrs.Name] != null)
                    apply |= OwnerFrame._styles[attrs.Name].getFlagsExceptBottom();
            }
            // Every flag in the mask is read from parentStyle's own node, including flags that
            // were found on its ancestors.
            CopyAttributes(parentStyle, apply);
        }
        /// <summary>
        /// Copies from copyfrom the union of its local flags and the flags of every non-root node
        /// in its chain. With excludeLocal, flags this style already sets are dropped first, so
        /// only missing values get filled. Example: chain gives Font|BackColor, this style sets
        /// BackColor, excludeLocal true copies only Font.
        /// </summary>
        internal void CopyMissingAttributes(Style copyfrom, bool excludeLocal)
        {
            // Starting from the local flags keeps copyfrom's own attributes in the mask even when
            // its node has no parent and the loop adds nothing.
            AttributeFlags apply = copyfrom.Data.ActiveFlags;
            Style2 attrs = copyfrom.Node;
            Style2 parent;
            while (attrs != null)
            {
                parent = attrs.GetParent();
                if (parent != null)
                {
                    apply |= attrs.ActiveFlags;
                }
                attrs = parent;
            }
            if (excludeLocal)
            {
                // Clearing the local bits means existing local values here are never overwritten
                // in this mode.
                apply = apply & ~this.Data.ActiveFlags;
            }
            CopyAttributes(copyfrom, apply);
        }

        /// <summary>
        /// Returns the cell rectangle with padding removed, as computed by the node.
        /// </summary>
        internal System.Drawing.Rectangle GetInnerBounds(System.Drawing.Rectangle Rect)
		{
            return (Data.GetPaddedRectangle(Rect));
		}

        /// <summary>
        /// Narrows the padded rectangle further to the area used for text, with the node doing the
        /// inset.
        /// </summary>
        internal System.Drawing.Rectangle GetTextBounds(System.Drawing.Rectangle inner)
		{
 			return Data.GetInsetRectangle(inner, false);
		}

        /// <summary>
        /// Maps the horizontal and vertical alignment to one ContentAlignment: Center and Far
        /// select the center and right columns, and any other horizontal value the left column.
        /// Example: Far with Center gives MiddleRight. A vertical value other than Top, Center or
        /// Bottom keeps the TopLeft starting value.
        /// </summary>
        internal ContentAlignment TextAlignment
        {
            get
            {
                ContentAlignment align44 = ContentAlignment.TopLeft;
                AlignHorzEnum horzAlign = HorizontalAlignment;

                switch (horzAlign)
                {
                    case AlignHorzEnum.Center:
                        switch (VerticalAlignment)
                        {
                            case AlignVertEnum.Top:
                                align44 = ContentAlignment.TopCenter;
                                break;
                            case AlignVertEnum.Center:
                                align44 = ContentAlignment.MiddleCenter;
                                break;
                            case AlignVertEnum.Bottom:
                                align44 = ContentAlignment.BottomCenter;
                                break;
                        }
                        break;
                    case AlignHorzEnum.Far:
                        switch (VerticalAlignment)
                        {
                            case AlignVertEnum.Top:
                                align44 = ContentAlignment.TopRight;
                                break;
                            case AlignVertEnum.Center:
                                align44 = ContentAlignment.MiddleRight;
                                break;
                            case AlignVertEnum.Bottom:
                                align44 = ContentAlignment.BottomRight;
                                break;
                        }
                        break;
                    // Every horizontal value other than Center and Far lands here and picks the
                    // left column.
                    default:
                        switch (VerticalAlignment)
                        {
                            case AlignVertEnum.Top:
                                align44 = ContentAlignment.TopLeft;
                                break;
                            case AlignVertEnum.Center:
                                align44 = ContentAlignment.MiddleLeft;
                                break;
                            case AlignVertEnum.Bottom:
                                align44 = ContentAlignment.BottomLeft;
                                break;
                        }
                        break;
                }

                return align44;
            }
        }

        /// <summary>
        /// Occurs when the value of any items within this <see cref="Style"/> changes.
        /// </summary>
        internal event StyleChangedHandler StyleModified;

        /// <summary>
        /// Raises the <see cref="Style.StyleModified"/> event.
        /// </summary>
        /// <param name="flags"> A bitwise combination of <see cref="AttributeFlags"/> values indicating the attributes that have been changed. </param>
        private void OnStyleChanged(AttributeFlags flags)
        {
            // Nothing is raised while _eventenabled is false, as in Clone2 copies, or when no
            // handler is attached.
            if ((_eventenabled) && (StyleModified != null))
                StyleModified(this, new AttributeFlagsEventArgs(flags));
        }

        /// <summary>
        /// Gates OnStyleChanged; Clone2 sets it false, and the node-based and copy constructors set
        /// it true.
        /// </summary>
        private bool _eventenabled = true;
        /// <summary>
        /// ParentName and StyleName are filled by the parent and me setters during XML reading and
        /// consumed by AttachFrame to find nodes in the frame's style set; an empty ParentName
        /// leaves the node's parent as it is.
        /// </summary>
        internal string ParentName = string.Empty;
        internal string StyleName = string.Empty;

        /// <summary>
        /// Turns any border change into a StyleModified event carrying only the Border flag.
        /// </summary>
        private void OnBorderChanged(object sender, EventArgs e)
        {
            OnStyleChanged(AttributeFlags.Border);
        }

        /// <summary>
        /// Linear search of this node's own rule list, not its parents, for the first rule that
        /// IsSameRule reports equal to cc; returns -1 when there is no list or no match.
        /// </summary>
        private int GetConditionalStyleIndex(CellStyleRule cc)
        {
            ArrayList list = (ArrayList)Data.GetAttribute(AttributeFlags.CellCondition);
            if (list != null)
            {
                int cc_count = list.Count;
                for (int i = 0; i < cc_count; i++)
                {
                    if (((CellStyleRule)list[i]).IsSameRule(cc))
                        return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Creates an empty rule list on first use, then either replaces a matching rule in place
        /// or adds a new one. New AllCells rules go to the front and all others to the end, and
        /// list order decides which rule GetMatchedStyle finds first. Example: adding SelectedRow
        /// and then AllCells gives [AllCells, SelectedRow].
        /// </summary>
        private void AddConditionalStyle(CellStyleRule cc)
        {
            int index;
            ArrayList list = null;
            if (Data.HasAttribute(AttributeFlags.CellCondition))
            {
                list = (ArrayList)Data.GetAttribute(AttributeFlags.CellCondition);
            }
            else
            {
                list = new ArrayList();
                Data.SetAttribute(AttributeFlags.CellCondition, list);
            }

            if ((index = GetConditionalStyleIndex(cc)) != -1)
            {
                // Replacing keeps the existing rule's position in the list, so its priority does
                // not change.
                list[index] = cc;
            }
            else
            {
                if ((cc.Condition == CellStyleFlag.AllCells))
                    list.Insert(0, cc);
                else
                    list.Add(cc);
            }
        }

        /// <summary>
        /// Plain rule pairing a condition flag with the style to apply when it matches.
        /// </summary>
        internal void AddCellCondition(CellStyleFlag csType, Style cstyle)
        {
            CellStyleRule cc = new CellStyleRule(csType, cstyle);
            AddConditionalStyle(cc);
        }

        /// <summary>
        /// Field-specific rule; the field text goes into the regex rule, whose Pattern
        /// RemoveNamedCondition later compares case-insensitively.
        /// </summary>
        internal void AddNamedCellCondition(CellStyleFlag csType, string field, Style cstyle)
        {
            RegexCellStyleRule cc = new RegexCellStyleRule (csType, cstyle, field);
            AddConditionalStyle(cc);
        }

        /// <summary>
        /// Returns true for the first rule, in list order, whose TryGetStyle succeeds for csType
        /// and field. On false, oStyle holds whatever the last TryGetStyle call assigned, or null
        /// for an empty list.
        /// </summary>
        private bool GetMatchedStyle (out Style oStyle, System.Collections.ArrayList cstyles, CellStyleFlag csType, string field)
        {
            oStyle = null;
            int num= cstyles.Count; 
            for (int i = 0; i<num; ++i) 
            {
                if ( ((CellStyleRule)cstyles[i]).TryGetStyle(out oStyle, csType, field))
                {
                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// Searches this node, then its ancestors recursively. Within a node, csType 0 is tried as
        /// is; otherwise the CurrentCell, MarqueeRow and SelectedRow bits are tried one at a time
        /// in that order, and other bits are never tried alone. Example: SelectedRow|CurrentCell
        /// first looks for a CurrentCell match here, then SelectedRow, and only then moves to the
        /// parent.
        /// </summary>
        private bool GetMatchedStyle (out Style oStyle, Style2 styleAttributes, CellStyleFlag csType, string field)
        {
            oStyle = null;
            if (styleAttributes.GetAttribute(AttributeFlags.CellCondition) != null) 
            {
                System.Collections.ArrayList cstyles = (System.Collections.ArrayList)styleAttributes.GetAttribute(AttributeFlags.CellCondition);

                if ((csType == 0) && (GetMatchedStyle (out oStyle, cstyles, csType, field)))
                {
                    return (true);
                }
                if ((csType & CellStyleFlag.CurrentCell) != 0  && 
                    (GetMatchedStyle (out oStyle, cstyles, CellStyleFlag.CurrentCell, field)))
                {
                    return (true);
                }
                if ((csType & CellStyleFlag.MarqueeRow) != 0 && 
                    (GetMatchedStyle (out oStyle, cstyles, CellStyleFlag.MarqueeRow, field)))
                {
                    return (true);
                }
                if ((csType & CellStyleFlag.SelectedRow) != 0  && 
                    (GetMatchedStyle (out oStyle, cstyles, CellStyleFlag.SelectedRow, field)))
                {
                    return (true);
                }
            }

            // Recursion ends at the top of the chain, and a match in a nearer node wins over one
            // in any ancestor.
            if (styleAttributes.GetParent() != null)
            {
                return (GetMatchedStyle (out oStyle, styleAttributes.GetParent(), csType, field));
            }
            return (false);
		}


        /// <summary>
        /// Starts the conditional-style search at this style's own node.
        /// </summary>
        internal bool FindCondition(out Style oStyle, CellStyleFlag csType, string field)
        {
            return GetMatchedStyle (out oStyle, Data, csType, field);
        }

        /// <summary>
        /// Removes every rule of the given kind from this node's own list, scanning backwards so
        /// RemoveAt never shifts entries not yet visited; a list left empty is removed as an
        /// attribute. Returns whether anything was removed.
        /// </summary>
        private bool RemoveConditionalStyle(CellStyleKind kind)
		{
            ArrayList list = null;
            if (Data.GetAttribute(AttributeFlags.CellCondition) != null)
                list = (ArrayList)Data.GetAttribute(AttributeFlags.CellCondition);
            if (list == null)
                return false;

            bool hasRemove = false;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                CellStyleRule rule = (CellStyleRule)list[i];
                if (kind == rule.GetKind())
                {
                    list.RemoveAt(i);
                    hasRemove = true;
                }
            }
            if (list.Count == 0)
                Data.RemoveAttribute(AttributeFlags.CellCondition);
            return hasRemove;
        }

        /// <summary>
        /// AllCells removes every rule of kind Condition; any other flag builds a probe rule with
        /// this style and removes only the first entry IsSameRule matches, returning false when
        /// none does.
        /// </summary>
        internal bool RemoveCondition(CellStyleFlag csType)
        {
            if (csType == CellStyleFlag.AllCells)
                return RemoveConditionalStyle(CellStyleKind.Condition);

            CellStyleRule cc = new CellStyleRule(csType, this);
            int index;
            if ((index = GetConditionalStyleIndex(cc)) != -1)
            {
                ArrayList list = null;
                if (Data.GetAttribute(AttributeFlags.CellCondition) != null)
                    list = (ArrayList)Data.GetAttribute(AttributeFlags.CellCondition);

                // The list is not null here, because a found index means the attribute held a
                // list.
                list.RemoveAt(index);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Four modes: AllCells with an empty field removes every Regex-kind rule; AllCells with a
        /// field removes each regex rule whose non-empty Pattern equals field; another flag with an
        /// empty field removes every rule whose Condition equals it; another flag with a field
        /// removes the first rule matching a probe regex rule. field must not be null.
        /// </summary>
        internal bool RemoveNamedCondition(CellStyleFlag csType, string field)
        {
            ArrayList list = null;
            if (Data.GetAttribute(AttributeFlags.CellCondition) != null)
                list = (ArrayList)Data.GetAttribute(AttributeFlags.CellCondition);
            
            if (list == null)
                return false;

            bool hasRemove = false;
            if (csType == CellStyleFlag.AllCells)
            {
                if (field.Length == 0)
                    return RemoveConditionalStyle(CellStyleKind.Regex);

                for (int i = list.Count - 1; i >= 0; i--)
                {
                    RegexCellStyleRule cf = list[i] as RegexCellStyleRule;
                    // Comparison ignores case under the invariant culture. Example: Pattern "Name"
                    // matches field "NAME", while a rule with an empty Pattern is skipped.
                    if (cf != null && cf.Pattern.Length > 0 && string.Compare(field, cf.Pattern, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        list.RemoveAt(i);
                        hasRemove = true;
                    }
                }
                return hasRemove;
            }

            if (field.Length == 0)
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    CellStyleRule cc = (CellStyleRule)list[i];
                    // Condition must equal csType as a whole, so a rule stored with combined flags
                    // is not removed by passing one of its bits.
                    if (cc.Condition == csType)
                    {
                        list.RemoveAt(i);
                        hasRemove = true;
                    }
                }
                return hasRemove;
            }

            RegexCellStyleRule cCondition = new RegexCellStyleRule(csType, this, field);
            int index;
            if ((index = GetConditionalStyleIndex(cCondition)) != -1)
            {
                list.RemoveAt(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when this node or any ancestor holds a CellCondition attribute; the presence of the
        /// attribute counts, not how many rules its list holds.
        /// </summary>
        private bool HasConditionalStyleInParent(Style2 parent)
        {
            if (parent.HasAttribute(AttributeFlags.CellCondition))
                return true;
            if (parent.GetParent() == null)
                return false;
            return HasConditionalStyleInParent(parent.GetParent());
        }

        internal bool HasCondition()
        {
            return HasConditionalStyleInParent(Data);
        }

        /// <summary>
        /// The getter returns ArrayList.Clone of the stored list, a shallow copy, so adding or
        /// removing entries on the result leaves the style's list alone while the rule objects
        /// themselves are shared. The setter hands the list to SetAttribute and raises no
        /// StyleModified.
        /// </summary>
        internal System.Collections.ArrayList CellConditions
        {
            get
            {
                return (System.Collections.ArrayList)((System.Collections.ArrayList)Data.GetAttribute(AttributeFlags.CellCondition)).Clone();
            }
            set
            {
                Data.SetAttribute(AttributeFlags.CellCondition, value);
            }
        }

        #region Helper Funcs
        /// <summary>
        /// Measures text plus image width with no image passed in.
        /// </summary>
        internal int MeasureCellWidth(Graphics g, string text)
        {
            return Data.MeasureTextAndImage(g, text, null);
        }

        /// <summary>
        /// These overloads fill in an empty clip rectangle, meaning no clipping, and
        /// DrawCellFlags.All where missing before reaching the full DrawText.
        /// </summary>
        internal void DrawText(System.Drawing.Graphics g, System.Drawing.Rectangle Rect, string s, bool selected, bool focused)
        {
            DrawText(g, Rect, s, selected, focused, new Rectangle(), DrawCellFlags.All);
        }

        internal void DrawText(System.Drawing.Graphics g, System.Drawing.Rectangle Rect, string s, bool selected, bool focused, DrawCellFlags flags)
        {
            DrawText(g, Rect, s, selected, focused, new Rectangle(), flags);
        }

        internal void DrawText(System.Drawing.Graphics g, System.Drawing.Rectangle Rect, string s, bool selected, bool focused, System.Drawing.Rectangle clip)
        {
            DrawText(g, Rect, s, selected, focused, clip, DrawCellFlags.All);
        }

        /// <summary>
        /// The themed path applies only when the frame uses the System flat mode, themes are
        /// active, the frame has a theme renderer, there is no background image and the back brush
        /// is a solid brush of the system Control color. Then the renderer fills the background in
        /// a state chosen from focus and selection, padding is applied and the context draws the
        /// content; otherwise Node draws everything.
        /// </summary>
        internal void DrawText(System.Drawing.Graphics g, System.Drawing.Rectangle Rect, string s, bool selected, bool focused, System.Drawing.Rectangle clip, DrawCellFlags flags)
        {
            if (OwnerFrame._flatStyle == FlatModeEnum.System && ThemeRenderer.IsThemeActive)
            {
                System.Drawing.Brush backBrush = (System.Drawing.Brush)Node.GetAttribute(AttributeFlags.BackColor);
                System.Drawing.Image backImage = (System.Drawing.Image)Node.GetAttribute(AttributeFlags.BackgroundImage);

                if (backBrush is System.Drawing.SolidBrush && backImage == null && OwnerFrame.ThemeRenderer != null)
                {
                    System.Drawing.Color color = ((System.Drawing.SolidBrush)backBrush).Color;
                    // Only the named system color Control qualifies; a color built from the same
                    // RGB values has IsSystemColor false and takes the normal path.
                    if (color.IsSystemColor && color.IsNamedColor && color.Name == "Control")
                    {
                        // Focus beats selection: focused gives Pressed, otherwise selected gives
                        // Hot, otherwise Normal.
                        AppearanceState cs = AppearanceState.Normal;
                        if (focused)
                            cs = AppearanceState.Pressed;
                        else if (selected)
                            cs = AppearanceState.Hot;
                        if ((flags & DrawCellFlags.Background) != 0)
                        {
                            // An empty clip fills the whole rectangle; otherwise only the part
                            // inside clip is filled, and Rectangle.Intersect gives an empty
                            // rectangle when the two do not overlap.
                            if (clip.IsEmpty)
                                OwnerFrame.ThemeRenderer.FillBackground(g, Rect, cs);
                            else
                                OwnerFrame.ThemeRenderer.FillBackground(g, System.Drawing.Rectangle.Intersect(Rect, clip), cs);
                        }
                        System.Drawing.Printing.Margins lpadding = (System.Drawing.Printing.Margins)Node.GetAttribute(AttributeFlags.Padding);
                        // Padding shrinks Rect only after the fill, so the background covers the
                        // whole cell while content sits inside the padding.
                        Rect = StyleContext.ApplyMargins(Rect, lpadding);
                        if ((flags & DrawCellFlags.Content) != 0)
                            Node.context.DrawContent(Node, g, Rect, s);
                        // Returning here skips Node.DrawTextWithFlags, so the cell is drawn once,
                        // by the themed path.
                        return;
                    }
                }
            }
            // Non-themed path: the node draws background and content as selected by flags.
            Node.DrawTextWithFlags(g, Rect, s, flags);
        }

        internal void DrawImage(System.Drawing.Graphics g, System.Drawing.Rectangle Rect, System.Drawing.Image img, bool selected, bool focused)
        {
            DrawImage(g, Rect, img, selected, focused, new Rectangle(), DrawCellFlags.All);
        }

        internal void DrawImage(System.Drawing.Graphics g, System.Drawing.Rectangle Rect, System.Drawing.Image img, bool selected, bool focused, DrawCellFlags flags)
        {
            DrawImage(g, Rect, img, selected, focused, new Rectangle(), flags);
        }

        /// <summary>
        /// Uses the same theme test as DrawText; the differences are a temporary widening for the
        /// fill and drawing the image with no text.
        /// </summary>
        internal void DrawImage(System.Drawing.Graphics g, System.Drawing.Rectangle Rect, System.Drawing.Image img, bool selected, bool focused, System.Drawing.Rectangle clip, DrawCellFlags flags)
        {
            if (OwnerFrame._flatStyle == FlatModeEnum.System && ThemeRenderer.IsThemeActive)
            {
                System.Drawing.Brush backBrush = (System.Drawing.Brush)Node.GetAttribute(AttributeFlags.BackColor);
                System.Drawing.Image backImage = (System.Drawing.Image)Node.GetAttribute(AttributeFlags.BackgroundImage);

                if (backBrush is System.Drawing.SolidBrush && backImage == null && OwnerFrame.ThemeRenderer != null)
                {
                    System.Drawing.Color color = ((System.Drawing.SolidBrush)backBrush).Color;
                    if (color.IsSystemColor && color.IsNamedColor && color.Name == "Control")
                    {
                        AppearanceState cs = AppearanceState.Normal;
                        if (focused)
                            cs = AppearanceState.Pressed;
                        else if (selected)
                            cs = AppearanceState.Hot;
                        // With no right border the fill rectangle is widened by 2 and narrowed
                        // back before padding, so only the background grows. Example: width 100
                        // with Borders.Right 0 fills at 102 and lays out content from 100.
                        int valueToPad = Borders.Right == 0 ? 2 : 0;
                        Rect.Width += valueToPad;

                        if ((flags & DrawCellFlags.Background) != 0)
                        {
                            if (clip.IsEmpty)
                                OwnerFrame.ThemeRenderer.FillBackground(g, Rect, cs);
                            else
                                OwnerFrame.ThemeRenderer.FillBackground(g, System.Drawing.Rectangle.Intersect(Rect, clip), cs);
                        }
                        Rect.Width -= valueToPad;

                        System.Drawing.Printing.Margins lpadding = (System.Drawing.Printing.Margins)Data.GetAttribute(AttributeFlags.Padding);
                        Rect = StyleContext.ApplyMargins(Rect, lpadding);
                        if ((flags & DrawCellFlags.Content) != 0)
                            Node.context.DrawContentWithImage(Data, g, Rect, null, img);
                        return;
                    }
                }
            }
            Node.DrawImageWithFlags(g, Rect, img, flags);
        }

        /// <summary>
        /// Convenience overloads pass not selected and not focused, so a themed fill uses the
        /// Normal state.
        /// </summary>
        internal void DrawText(System.Drawing.Graphics g, System.Drawing.Rectangle Rect, string s, DrawCellFlags flags)
        {
            DrawText (g, Rect, s, false, false, flags);
        }

        internal void DrawText(System.Drawing.Graphics g, System.Drawing.Rectangle Rect, string s)
        {
            DrawText(g, Rect, s, false, false, DrawCellFlags.All);
        }

        /// <summary>
        /// Skips the theme test and the DrawCellFlags, letting the node draw background and text
        /// directly.
        /// </summary>
        internal void DrawPlainText(System.Drawing.Graphics g, System.Drawing.Rectangle Rect, string s)
        {
            Node.DrawWithBackground(g, Rect, s);
        }

        internal void DrawImage(System.Drawing.Graphics g, System.Drawing.Rectangle Rect, System.Drawing.Image img)
        {
            DrawImage(g, Rect, img, false, false, DrawCellFlags.All);
        }

        internal void DrawImage(System.Drawing.Graphics g, System.Drawing.Rectangle Rect, System.Drawing.Image img, DrawCellFlags flags)
        {
            DrawImage(g, Rect, img, false, false, flags);
        }

        #endregion Helper Funcs

        #region Reset Methods

        /// <summary>
        /// Resets the BackColor property of this <see cref="Style"/> to its default value.
        /// </summary>
        public void ResetBackColor()
		{
			// Raises StyleModified only when a local value existed; on a style with nothing set
			// locally the call does nothing. The other Reset methods below follow the same
			// pattern.
			if (Data.HasAttribute(AttributeFlags.BackColor))
			{
				Data.RemoveAttribute(AttributeFlags.BackColor);
				OnStyleChanged( AttributeFlags.BackColor );
			}
		}

        /// <summary>
        /// Gets or sets the background color for cells to which this <see cref="Style"/> has been assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.BackColor", "Sets or retrieves the background color associated with a style.")]
        public Color BackColor
        {
            // The getter casts the stored brush to SolidBrush, matching the setter, which always
            // stores a new SolidBrush.
            get { return ((SolidBrush)Data.GetAttribute(AttributeFlags.BackColor)).Color; }
            set
            {
                // Each assignment allocates a new brush and raises the event even when the color
                // is unchanged.
                Data.SetAttribute(AttributeFlags.BackColor, new SolidBrush(value));
                OnStyleChanged(AttributeFlags.BackColor);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.BackColor2", "Sets or retrieves the background color that represents the ending color of a linear gradient.")]
        public Color BackColor2
        {
            // Second gradient color, stored as a SolidBrush under BackColor2 just like BackColor.
            get { return ((SolidBrush)Node.GetAttribute(AttributeFlags.BackColor2)).Color; }
            set
            {
                Node.SetAttribute(AttributeFlags.BackColor2, new SolidBrush(value));
                OnStyleChanged(AttributeFlags.BackColor2);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether gamma correction is enabled when a linear gradient
        /// style is rendered.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        [C1Description("Style.GammaCorrection", "Gets or sets a value indicating whether gamma correction is enabled when a linear gradient style is rendered.")]
        public bool GammaCorrection
        {
            get { return (bool)Node.GetAttribute(AttributeFlags.GammaCorrection); }
            set
            {
                Node.SetAttribute(AttributeFlags.GammaCorrection, value);
                OnStyleChanged(AttributeFlags.GammaCorrection);
            }
        }

        /// <summary>
        /// Specifies the direction of a linear gradient.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(GradientModeEnum.None)]
        [C1Description("Style.GradientMode", "Specifies the direction of a linear gradient.")]
        public GradientModeEnum GradientMode
        {
            get { return (GradientModeEnum)Node.GetAttribute(AttributeFlags.GradientMode); }
            set
            {
                Node.SetAttribute(AttributeFlags.GradientMode, value);
                OnStyleChanged(AttributeFlags.GradientMode);
            }
        }

        /// <summary>
        /// Gets or sets the alpha component when the style is rendered.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(255)]
        [C1Description("Style.Alpha", "Gets or sets the alpha component when the style is rendered.")]
        public int Alpha
        {
            // Values are clamped into 0..255 before storing. Example: -5 becomes 0 and 300 becomes
            // 255.
            get {return (int) Node.GetAttribute(AttributeFlags.Alpha);}
            set 
            {
                if (value < 0)
                    value = 0;
                if (value > 255)
                    value = 255;
                Node.SetAttribute(AttributeFlags.Alpha, value);
                OnStyleChanged(AttributeFlags.Alpha);
            }
        }

        /// <summary>
        /// Resets the ForeColor property of this <see cref="Style"/> to its default value.
        /// </summary>
        public void ResetForeColor()
		{
			if (Data.HasAttribute(AttributeFlags.ForeColor))
			{
				Data.RemoveAttribute(AttributeFlags.ForeColor);
				OnStyleChanged( AttributeFlags.ForeColor );
			}
		}

        /// <summary>
        /// Gets or sets the foreground color for cells to which this <see cref="Style"/> has been assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.ForeColor", "Sets or retrieves the foreground color associated with a style.")]
        public Color ForeColor
        {
            get { return ((SolidBrush)Data.GetAttribute(AttributeFlags.ForeColor)).Color; }
            set
            {
                Data.SetAttribute(AttributeFlags.ForeColor, new SolidBrush(value));
                OnStyleChanged(AttributeFlags.ForeColor);
            }
        }

        /// <summary>
        /// Resets the Font property of this <see cref="Style"/> to its default value.
        /// </summary>
        public void ResetFont()
		{
			// Removing the font does not touch Frame._fontHeights or trigger the recalculation
			// that the Font setter performs.
			if (Data.HasAttribute(AttributeFlags.Font))
			{
				Data.RemoveAttribute(AttributeFlags.Font);
				OnStyleChanged( AttributeFlags.Font );
			}
		}

        /// <summary>
        /// Gets or sets the font for cells to which this <see cref="Style"/> has been assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.Font", "Sets or retrieves the font associated with a style.")]
        public Font Font
        {
            get { return (Font)Data.GetAttribute(AttributeFlags.Font); }
            set
            {
                // Casting to object makes this a reference check, so assigning the same instance
                // does nothing while an equal but different Font instance still counts as a
                // change.
                if ((object)Font != (object)value)
                {
                    if (value != null)
                    {
                        // Caches the font's height in the static Frame._fontHeights, keyed by font
                        // name and then by size times 100 cut to an int; only the first height
                        // seen for a pair is kept. Example: 8.25 gives key 825, and 8.254 also
                        // gives 825 and reuses that entry.
                        string name = value.Name;
                        int size = (int)(value.Size * 100);
                        Dictionary<int, int> sizes;
                        if (Frame._fontHeights.TryGetValue(name, out sizes))
                        {
                            int height;
                            if (!sizes.TryGetValue(size, out height))
                                Frame._fontHeights[name].Add(size, value.Height);
                        }
                        else
                        {
                            sizes = new Dictionary<int, int>();
                            sizes[size] = value.Height;
                            Frame._fontHeights.Add(value.Name, sizes);
                        }
                    }
                    // A null font skips the cache but is still stored and reported.
                    Data.SetAttribute(AttributeFlags.Font, value);
                    C1ListBase cLB = OwnerFrame as C1ListBase;
                    // Only a list control whose AllColsVisible and _ForViewOnly are both false is
                    // recalculated, and this happens before the change event goes out.
                    if (cLB != null && !cLB.AllColsVisible && !cLB._ForViewOnly)
                        cLB.Recalculate();
                    OnStyleChanged(AttributeFlags.Font);
                }
            }
        }

        /// <summary>
        /// Resets the HorizontalAlignment property of this <see cref="Style"/> to its default value.
        /// </summary>
        public void ResetHorizontalAlignment()
		{
			if (Data.HasAttribute(AttributeFlags.AlignHorz))
			{
				Data.RemoveAttribute(AttributeFlags.AlignHorz);
				OnStyleChanged( AttributeFlags.AlignHorz );
			}
		}

        /// <summary>
        /// Gets or sets the horizontal text alignment for cells to which this <see cref="Style"/> has been assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.HorizontalAlignment", "Sets or retrieves the horizontal text alignment.")]
        public AlignHorzEnum HorizontalAlignment
		{
            // TextAlignment reads this together with VerticalAlignment to build a
            // ContentAlignment.
            get { return (AlignHorzEnum)Data.GetAttribute(AttributeFlags.AlignHorz); }
			set
			{
                Data.SetAttribute(AttributeFlags.AlignHorz, value);
				OnStyleChanged( AttributeFlags.AlignHorz );
			}
		}

        /// <summary>
        /// Resets the VerticalAlignment property of this <see cref="Style"/> to its default value.
        /// </summary>
        public void ResetVerticalAlignment()
		{
			if (Data.HasAttribute(AttributeFlags.AlignVert))
			{
				Data.RemoveAttribute(AttributeFlags.AlignVert);
				OnStyleChanged( AttributeFlags.AlignVert );
			}
		}

        /// <summary>
        /// Gets or sets the vertical text alignment for cells to which this <see cref="Style"/> has been assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.VerticalAlignment", "Sets or retrieves the vertical text alignment.")]
        public AlignVertEnum VerticalAlignment
		{
            get { return (AlignVertEnum)Data.GetAttribute(AttributeFlags.AlignVert); }
			set
			{
                Data.SetAttribute(AttributeFlags.AlignVert, value);
				OnStyleChanged( AttributeFlags.AlignVert );
			}
		}

        /// <summary>
        /// Resets the BackgroundPictureDrawMode property of this <see cref="Style"/> to its default value.
        /// </summary>
        public void ResetBackgroundPictureDrawMode ()
		{
			// The draw mode is kept under the AlignImage attribute, so this reset and
			// CopyAttributes with AlignImage act on the same value.
			if (Data.HasAttribute(AttributeFlags.AlignImage))
			{
				Data.RemoveAttribute(AttributeFlags.AlignImage);
				OnStyleChanged( AttributeFlags.AlignImage );
			}
		}

        /// <summary>
        /// Gets or sets the method to use to draw the background picture, associated with a <see cref="Style"/>, when it has been assigned to a row or cell.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.BackgroundPictureDrawMode", "Sets or retrieves the background picture draw mode associated with a style.")]
        public BackgroundPictureDrawModeEnum BackgroundPictureDrawMode
		{
            get { return (BackgroundPictureDrawModeEnum)Data.GetAttribute(AttributeFlags.AlignImage); }
			set
			{
                // Stored as AlignImageEnum and unboxed as BackgroundPictureDrawModeEnum, so the
                // value crosses as its underlying number and comes back as the member with that
                // number.
                Data.SetAttribute(AttributeFlags.AlignImage, (AlignImageEnum)value);
				OnStyleChanged( AttributeFlags.AlignImage );
			}
		}

        /// <summary>
        /// Resets the BackgroundImage property of this <see cref="Style"/> to its default value.
        /// </summary>
        public void ResetBackgroundImage()
        {
            // Goes through the BackgroundImage setter, which raises StyleModified, and then also
            // tells the owner frame it changed.
            if (Data.HasAttribute(AttributeFlags.BackgroundImage))
            {
                this.BackgroundImage = null;
                if (OwnerFrame != null)
                    OwnerFrame.Changed();
            }
        }

        /// <summary>
        /// Gets or sets the background image for cells to which this <see cref="Style"/> has been assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Description("Style.BackgroundImage", "Sets or retrieves the background image associated with a style.")]
        [Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design", typeof(System.Drawing.Design.UITypeEditor))] 
        public System.Drawing.Image BackgroundImage
        {
            get { return (System.Drawing.Image)Data.GetAttribute(AttributeFlags.BackgroundImage); }
            set
            {
                // Null removes the local image instead of storing null; the event is raised in
                // both branches, even when no image was set before.
                if (value == null)
                {
                    if (Data.HasAttribute(AttributeFlags.BackgroundImage))
                        Data.RemoveAttribute(AttributeFlags.BackgroundImage);
                }
                else
                {
                    Data.SetAttribute(AttributeFlags.BackgroundImage, value);
                }
                OnStyleChanged(AttributeFlags.BackgroundImage);
            }
        }

        /// <summary>
        /// Resets the ForeGroundPicturePosition property of this <see cref="Style"/> to its default value.
        /// </summary>
        public void ResetForeGroundPicturePosition()
		{
			if (Data.HasAttribute(AttributeFlags.ForegroundImagePos))
			{
				Data.RemoveAttribute(AttributeFlags.ForegroundImagePos);
				OnStyleChanged( AttributeFlags.ForegroundImagePos );
			}
		}

        /// <summary>
        /// Gets or sets the position of the foreground image for cells to which this <see cref="Style"/> has been assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.ForeGroundPicturePosition", "Sets or retrieves the foreground image position associated with a style.")]
        public ForeGroundPicturePositionEnum ForeGroundPicturePosition
        {

            get { return (ForeGroundPicturePositionEnum)Data.GetAttribute(AttributeFlags.ForegroundImagePos); }
            set
            {
                Data.SetAttribute(AttributeFlags.ForegroundImagePos, value);
                OnStyleChanged( AttributeFlags.ForegroundImagePos );
            }
        }

        /// <summary>
        /// Resets the ForegroundImage property of this <see cref="Style"/> to its default value.
        /// </summary>
        public void ResetForegroundImage()
        {
            // Removes the attribute directly, raises the event and then notifies the owner frame,
            // when a frame is attached.
            if (Data.HasAttribute(AttributeFlags.ForegroundImage))
            {
                Data.RemoveAttribute(AttributeFlags.ForegroundImage);
                OnStyleChanged( AttributeFlags.ForegroundImage );
                if (OwnerFrame != null)
                    OwnerFrame.Changed();
            }
        }

        /// <summary>
        /// Gets or sets the foreground image for cells to which this <see cref="Style"/> has been assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.ForegroundImage", "Sets or retrieves the foreground image associated with a style.")]
        [Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design", typeof(System.Drawing.Design.UITypeEditor))] 
        public System.Drawing.Image ForegroundImage
        {

            get { return (System.Drawing.Image)Data.GetAttribute(AttributeFlags.ForegroundImage); }
            set
            {
                // Same null handling as BackgroundImage: null removes the local image, and the
                // event fires either way.
                if (value == null)
                {
                    if (Data.HasAttribute(AttributeFlags.ForegroundImage))
                        Data.RemoveAttribute(AttributeFlags.ForegroundImage);
                }
                else
                {
                    Data.SetAttribute(AttributeFlags.ForegroundImage, value);
                }
                OnStyleChanged( AttributeFlags.ForegroundImage );
            }
        }

        /// <summary>
        /// Resets the Locked property of this <see cref="Style"/> to its default value.
        /// </summary>
        public void ResetLocked ()
		{
			if (Data.HasAttribute(AttributeFlags.Locked))
			{
				Data.RemoveAttribute(AttributeFlags.Locked);
				OnStyleChanged( AttributeFlags.Locked );
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether user may enter data in cells to which this <see cref="Style"/> has been assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.Locked", "Sets or retrieves whether data entry is permitted for the associated object.")]
        internal bool IsLocked
		{
			get { return (bool)Data.GetAttribute(AttributeFlags.Locked); }
			set
			{
                Data.SetAttribute(AttributeFlags.Locked, value);
			}
		}

        /// <summary>
        /// Resets the WrapText property of this <see cref="Style"/> to its default value.
        /// </summary>
        public void ResetWrapText()
		{
			if (Data.HasAttribute(AttributeFlags.Wrap))
			{
				Data.RemoveAttribute(AttributeFlags.Wrap);
				OnStyleChanged( AttributeFlags.Wrap );
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether text is word-wrapped, for cells to which this <see cref="Style"/> has been assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.WrapText", "Sets or retrieves whether text is word-wrapped in the associated object.")]
        public bool WrapText
		{
			get { return (bool)Data.GetAttribute(AttributeFlags.Wrap); }
			set
			{
                Data.SetAttribute(AttributeFlags.Wrap, value);
				OnStyleChanged( AttributeFlags.Wrap );
			}
		}

        /// <summary>
        /// Gets or sets the name of the style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.Name", "Sets or retrieves the name of the style.")]
        public string Name
        {
            get { return (Data.Name); }
            set
            {
                // Built-in styles refuse renaming with ArgumentException before the name is
                // checked.
                if (IsBuiltIn)
                    throw new System.ArgumentException("Can not renamed Built in Style");

                if (Data.HasNamedAttribute(value) == false)
                    throw new System.ArgumentException("Invalid or Duplicate name");
            }
        }

        /// <summary>
        /// Resets the StringTrimming property of this <see cref="Style"/> to its default value.
        /// </summary>
        public void ResetTrimming()
		{
			if (Data.HasAttribute(AttributeFlags.Trimming))
			{
				Data.RemoveAttribute(AttributeFlags.Trimming);
				OnStyleChanged( AttributeFlags.Trimming );
			}
		}

        /// <summary>
        /// Gets or sets how strings are trimmed when too large to fit within a cell to which this instance of <see cref="Style"/> has been assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Style.Trimming", "Sets or retrieves how to trim characters from a string that does not completely fit into a layout shape.")]
        public StringTrimming Trimming
		{
			get { return (StringTrimming)Data.GetAttribute(AttributeFlags.Trimming); }
			set
			{
                Data.SetAttribute(AttributeFlags.Trimming, value);
				OnStyleChanged( AttributeFlags.Trimming );
			}
		}

        /// <summary>
        /// Gets or sets the spacing between cell content and its edges, in pixels.
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the spacing between cell content and its edges, in pixels.")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Printing.Margins Padding
        {
            // Padding is a Margins value; the themed drawing paths apply it with
            // StyleContext.ApplyMargins to shrink the content rectangle.
            get { return (System.Drawing.Printing.Margins)Node.GetAttribute(AttributeFlags.Padding); }
            set
			{
                Node.SetAttribute(AttributeFlags.Padding, value);
            }
        }

        #endregion Reset Methods

        #region Reset Style
        /// <summary>
        /// Reset all properties to default value.
        /// </summary>
        public void Reset()
        {
            // Clears every local attribute at once and raises a single StyleModified carrying only
            // the Font flag.
            Data.ClearAttributes();
            OnStyleChanged(AttributeFlags.Font);
        }
        #endregion Reset Style

        #region Serialization Code

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        XmlAttribute,
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        ]
        protected string parent
		{
			// Written as an XML attribute holding the parent node's name, or an empty string at
			// the top of a chain; reading only records the name in ParentName for AttachFrame.
			get {return (Data.GetParent() != null)? Data.GetParent().Name : string.Empty; }
			set { ParentName = value; }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        XmlAttribute,
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        ]
        protected string me
		{
            // Written as the node's name; on reading, the value lands in StyleName, which
            // AttachFrame uses to pick the node.
            get { return Data.Name; }
			set { StyleName = value; }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        XmlAttribute,
        DefaultValue(0),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected int backimgIdx
        {
            get
            {
                // The index is recomputed on every read: 0 when no local image, otherwise IndexOf
                // in the frame's image list, which yields -1 for an image not in the list.
                // OwnerFrame and its image list must exist whenever an image is set.
                _backimgIdx = 0;
                if (Data.HasAttribute(AttributeFlags.BackgroundImage))
                {
                    System.Drawing.Image img = (System.Drawing.Image)Data.GetAttribute(AttributeFlags.BackgroundImage);
                    _backimgIdx = OwnerFrame._imgList.IndexOf(img);
                }
                return _backimgIdx;
            }
            set { _backimgIdx = value; }
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        XmlAttribute,
        DefaultValue(0),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        protected int foreimgIdx
        {
            get
            {
                // Same recomputation as backimgIdx, for the foreground image; DefaultValue(0) lets
                // the serializer omit the attribute when there is no image.
                _foreimgIdx = 0;
                if (Data.HasAttribute(AttributeFlags.ForegroundImage))
                {
                    System.Drawing.Image img = (System.Drawing.Image)Data.GetAttribute(AttributeFlags.ForegroundImage);
                    _foreimgIdx = OwnerFrame._imgList.IndexOf(img);
                }
                return _foreimgIdx;
            }
            set { _foreimgIdx = value; }
        }

        /// <summary>
        /// Completes XML loading: binds to frame g, replaces Node with the node that the frame's
        /// style set fetches or creates under StyleName, links it under the node named ParentName
        /// when one was read, rebuilds and subscribes borders on it, and restores images from the
        /// recorded indexes. It must run after the XML attributes are read, so the names and
        /// indexes are known.
        /// </summary>
        internal void AttachFrame (Frame g)
		{
            OwnerFrame = g;
			Node = g._styleSet.GetOrCreateStyle (StyleName);
            // The null check covers GetOrCreateStyle returning null; the false argument is passed
            // through to SetParentInternal unchanged.
            if (ParentName.Length > 0 && Node != null)
                Node.SetParentInternal(g._styleSet.GetOrCreateStyle(ParentName), false);

            // A new borders wrapper is needed because the previous one was built over the node
            // that Node no longer refers to.
            _borders = new CellBorders(Data);
            _borders.BorderChanged += new BordersChangedHandler(this.OnBorderChanged);

			// Images are assigned through the public setters, so each restored image also raises
			// StyleModified.
			if (_foreimgIdx > 0 && OwnerFrame._imgList != null && (_foreimgIdx < OwnerFrame._imgList.Count))
				ForegroundImage = OwnerFrame._imgList[_foreimgIdx];

			if (_backimgIdx > 0 && OwnerFrame._imgList != null && (_backimgIdx < OwnerFrame._imgList.Count))
				BackgroundImage = OwnerFrame._imgList[_backimgIdx];
		}

		#endregion Serialization Code
	}
}
