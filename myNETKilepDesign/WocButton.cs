/*
 * Builds a power-style exit button as a composite control: WocButton is a UserControl hosting one
 * WocInnerButton docked to fill it. WocButton forwards the inner button's clicks as its own
 * ButtonClick event and can also close the form that contains it. WocInnerButton draws itself as a
 * capsule with a coloured border ring and an inner fill, and picks its colours from the Enabled
 * state and a hover flag. The hover flag is updated by mouse events only at run time. Every colour
 * setter repaints the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace myNETKilepDesign;

[ToolboxBitmap(typeof(WocButton), "Exit.bmp")]
public class WocButton : UserControl
{
    private IContainer components;
    private WocInnerButton innerButton;
    private readonly ToolTip _toolTip = new();

    public WocButton()
    {
        // InitializeComponent must run first, because it creates components and innerButton, which
        // the following lines use.
        InitializeComponent();
        DoubleBuffered = true;
        Size = new Size(55, 25);

        // Adding the tooltip to the container means that disposing components in Dispose also
        // disposes the tooltip.
        components?.Add(_toolTip);
        _toolTip.SetToolTip(innerButton, "Kilépés");

        // Subscribers receive the WocButton as sender, not the inner button. ButtonClick is raised
        // before any close, so handlers still run while the form is open. FindForm returns null
        // when the control is not on a form, and then nothing is closed.
        innerButton.Click += (s, e) =>
        {
            ButtonClick?.Invoke(this, e);
            if (CloseParentFormOnClick)
                FindForm()?.Close();
        };
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public bool CloseParentFormOnClick { get; set; } = false;

    [Category("Action"), Description("Occurs when the button is clicked.")]
    public event EventHandler ButtonClick;

    protected override void Dispose(bool disposing)
    {
        // innerButton is not disposed here; base.Dispose disposes it as a child control.
        if (disposing && components != null) 
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
        innerButton = new WocInnerButton();
        SuspendLayout();
        // 
        // innerButton
        // 
        innerButton.Dock = DockStyle.Fill;
        innerButton.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 238);
        innerButton.Location = new Point(0, 0);
        innerButton.Name = "innerButton";
        innerButton.Size = new Size(55, 25);
        innerButton.TabIndex = 0;
        innerButton.Text = "⏻";
        // 
        // WocButton
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(innerButton);
        Name = "WocButton";
        Size = new Size(55, 25);
        ResumeLayout(false);
    }
}

/// <summary>
/// The attribute hides this class from the toolbox, so it is used only through WocButton.
/// </summary>
[ToolboxItem(false)]
public class WocInnerButton : Button
{
    private bool _isHovering;

    private Color _borderColor = Color.LightSkyBlue;
    private Color _onHoverBorderColor = Color.LightSkyBlue;
    private Color _buttonColor = Color.FromArgb(12, 38, 69);
    private Color _onHoverButtonColor = Color.White;
    private Color _textColor = Color.White;
    private Color _onHoverTextColor = Color.Black;
    private Color _disabledBackColor = Color.LightGray;
    private Color _disabledTextColor = Color.DimGray;

    /// <summary>
    /// _borderThicknessByTwo must stay half of _borderThickness. The inner rectangle is inset by
    /// the half on each side, so its height is Height minus the full thickness, and that is also
    /// the diameter passed for the inner path.
    /// </summary>
    private int _borderThickness = 6;
    private int _borderThicknessByTwo = 3;

    public WocInnerButton()
    {
        SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        DoubleBuffered = true;

        // The check reads false inside the designer, so at design time no hover handlers are
        // attached and the control always shows its normal colours.
        if(LicenseManager.UsageMode == LicenseUsageMode.Runtime)
        {
            MouseEnter += (sender, e) =>
            {
                _isHovering = true;
                Invalidate();
            };
            MouseLeave += (sender, e) =>
            {
                _isHovering = false;
                Invalidate();
            };
        }
    }

    #region Methods

    protected override void OnPaint(PaintEventArgs e)
    {
        // Only the background is painted and base.OnPaint is not called, so the standard button
        // face never appears under the custom drawing.
        base.OnPaintBackground(e);

        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

        var currentBorderColor = _isHovering ? _onHoverBorderColor : _borderColor;
        // Disabled takes precedence over hover. With Enabled false and the mouse over the control,
        // the fill is _disabledBackColor. The border colour on the line above ignores Enabled.
        var currentButtonColor = !Enabled ? _disabledBackColor : _isHovering ? _onHoverButtonColor : _buttonColor;
        var currentTextColor = !Enabled ? _disabledTextColor : _isHovering ? _onHoverTextColor : _textColor;

        // For a 55x25 client area, the outer path has arcs of diameter 25 at x 0 to 25 and x 30 to
        // 55. The inner rectangle is (3,3,49,19) and its diameter is 25-6=19, so both ends form
        // true semicircles.
        using var outerPath = GetFigurePath(ClientRectangle, Height);
        using var innerPath = GetFigurePath(Rectangle.Inflate(ClientRectangle, -_borderThicknessByTwo, -_borderThicknessByTwo), Height - _borderThickness);
        // The pen uses the control's own BackColor when it has no parent.
        using var parentPen = new Pen(Parent?.BackColor ?? BackColor, 2);
        using Brush outerBrush = new SolidBrush(currentBorderColor);
        using Brush innerBrush = new SolidBrush(currentButtonColor);

        // Clipping the control to the capsule stops the square corners from being drawn or
        // receiving clicks. The region is rebuilt on every paint, so it follows size changes,
        // which trigger repaints through ResizeRedraw.
        Region = new Region(outerPath);
        g.FillPath(outerBrush, outerPath);
        g.FillPath(innerBrush, innerPath);
        // The parent-coloured outline blends the clipped edge into the parent.
        g.DrawPath(parentPen, outerPath);

        using SolidBrush stringBrush = new(currentTextColor);
        var stringSize = g.MeasureString(this.Text, Font);
        // The text is centred from its measured size. For example, text 20 pixels wide in a
        // 55-pixel control starts at x = 17.5.
        g.DrawString(this.Text, Font, stringBrush, (Width - stringSize.Width) / 2, (Height - stringSize.Height) / 2);
    }

    private GraphicsPath GetFigurePath(RectangleF rect, float diameter)
    {
        GraphicsPath path = new GraphicsPath();
        // The first arc starts at 90 degrees (bottom) and sweeps 180 degrees through the left side
        // to the top. The second arc goes from the top through the right side to the bottom.
        // CloseFigure then joins the ends with straight edges. The result is only a capsule when
        // the diameter equals the rectangle height and is at most its width.
        path.AddArc(rect.X, rect.Y, diameter, diameter, 90, 180);
        path.AddArc(rect.Right - diameter, rect.Y, diameter, diameter, 270, 180);
        path.CloseFigure();
        return path;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Border color of the control.
    /// </summary>
    [Category("Appearance"), Description("Border color of the control.")]
    [NotifyParentProperty(true)]
    [DefaultValue(typeof(Color), "LightSkyBlue")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [TypeConverter(typeof(ColorConverter))]
    public Color BorderColor
    {
        // Each DefaultValue attribute matches its field initializer, so the designer writes out
        // only values that were changed.
        get { return _borderColor; }
        set
        {
            _borderColor = value;
            this.Invalidate();
        }
    }

    /// <summary>
    /// Border color when the mouse is over the control.
    /// </summary>
    [Category("Appearance"), Description("Border color when the mouse is over the control.")]
    [NotifyParentProperty(true)]
    [DefaultValue(typeof(Color), "LightSkyBlue")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [TypeConverter(typeof(ColorConverter))]
    public Color OnHoverBorderColor
    {
        get { return _onHoverBorderColor; }
        set
        {
            _onHoverBorderColor = value;
            this.Invalidate();
        }
    }

    /// <summary>
    /// Background color of the control.
    /// </summary>
    [Category("Appearance"), Description("Background color of the control.")]
    [NotifyParentProperty(true)]
    [DefaultValue(typeof(Color), "#0C2645")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [TypeConverter(typeof(ColorConverter))]
    public Color ButtonColor
    {
        // The default "#0C2645" is the same colour as the initializer FromArgb(12, 38, 69),
        // written in hex.
        get { return _buttonColor; }
        set
        {
            _buttonColor = value;
            this.Invalidate();
        }
    }

    /// <summary>
    /// Background color when the mouse is over the control.
    /// </summary>
    [Category("Appearance"), Description("Background color when the mouse is over the control.")]
    [NotifyParentProperty(true)]
    [DefaultValue(typeof(Color), "White")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [TypeConverter(typeof(ColorConverter))]
    public Color OnHoverButtonColor
    {
        get { return _onHoverButtonColor; }
        set
        {
            _onHoverButtonColor = value;
            this.Invalidate();
        }
    }

    /// <summary>
    /// Text color of the control.
    /// </summary>
    [Category("Appearance"), Description("Text color of the control.")]
    [NotifyParentProperty(true)]
    [DefaultValue(typeof(Color), "White")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [TypeConverter(typeof(ColorConverter))]
    public Color TextColor
    {
        get { return _textColor; }
        set
        {
            _textColor = value;
            this.Invalidate();
        }
    }

    /// <summary>
    /// Text color when the mouse is over the control.
    /// </summary>
    [Category("Appearance"), Description("Text color when the mouse is over the control.")]
    [NotifyParentProperty(true)]
    [DefaultValue(typeof(Color), "Black")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [TypeConverter(typeof(ColorConverter))]
    public Color OnHoverTextColor
    {
        get { return _onHoverTextColor; }
        set
        {
            _onHoverTextColor = value;
            this.Invalidate();
        }
    }

    /// <summary>
    /// Background color when the control is disabled.
    /// </summary>
    [Category("Appearance"), Description("Background color when the control is disabled.")]
    [NotifyParentProperty(true)]
    [DefaultValue(typeof(Color), "LightGray")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [TypeConverter(typeof(ColorConverter))]
    public Color DisabledBackColor
    {
        // This colour is used only while Enabled is false, and then it overrides both the normal
        // and the hover fill.
        get { return _disabledBackColor; }
        set
        {
            _disabledBackColor = value;
            this.Invalidate();
        }
    }

    /// <summary>
    /// Text color when the control is disabled.
    /// </summary>
    [Category("Appearance"), Description("Text color when the control is disabled.")]
    [NotifyParentProperty(true)]
    [DefaultValue(typeof(Color), "DimGray")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [TypeConverter(typeof(ColorConverter))]
    public Color DisabledTextColor
    {
        // Like the disabled fill, this colour overrides the hover text colour whenever the control
        // is disabled.
        get { return _disabledTextColor; }
        set
        {
            _disabledTextColor = value;
            this.Invalidate();
        }
    }


    #endregion

}
