/*
 * Tests WocButton through its inner button, which it holds as its first child control. A click
 * must raise ButtonClick while the form is still visible and close the form only when
 * CloseParentFormOnClick is set. The private _toolTip is read by reflection to check its text and
 * that it is disposed with the button. Rendering the inner button to a bitmap checks its normal,
 * disabled and hover colours.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using myNETKilepDesign;
using Xunit;
using static myNETTests.Futtato;

namespace myNETTests;

public class WocButtonTests
{
    /// <summary>
    /// Assumes the first child is the inner button; the cast throws if it is not.
    /// </summary>
    static WocInnerButton Inner(WocButton button) => (WocInnerButton)button.Controls[0];

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ClickRaisesButtonClickThenClosesTheFormOnlyWhenAsked(bool closeParent)
    {
        Form form = new();
        WocButton button = new() { CloseParentFormOnClick = closeParent };
        form.Controls.Add(button);
        int clicks = 0;
        bool openInHandler = false, openAfterClick = false;
        button.ButtonClick += (s, e) =>
        {
            clicks++;
            openInHandler = form.Visible;
        };
        form.Shown += (s, e) =>
        {
            // PerformClick runs the handlers synchronously, so the visibility read just after
            // reflects any close the click made.
            Inner(button).PerformClick();
            openAfterClick = form.Visible;
        };
        Futtat(form, 1000);

        Assert.Equal(1, clicks);
        Assert.True(openInHandler);
        Assert.Equal(!closeParent, openAfterClick);
    }

    [Fact]
    public void TooltipKilepesIsDisposedWithTheButton()
    {
        Form form = new();
        WocButton button = new();
        form.Controls.Add(button);
        // Found by field name, so renaming _toolTip breaks this test.
        var toolTip = (ToolTip)typeof(WocButton).GetField("_toolTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button);
        bool disposed = false;
        toolTip.Disposed += (s, e) => disposed = true;
        string text = null;
        form.Shown += (s, e) =>
        {
            text = toolTip.GetToolTip(Inner(button));
            form.Close();
        };
        Futtat(form, 5000);

        Assert.Equal("Kilépés", text);
        // Application.Run disposes the form when it closes, which disposes the button and must
        // dispose the tooltip with it.
        Assert.True(disposed);
    }

    [Fact]
    public void PaintsTheCapsuleInNormalHoverAndDisabledColours()
    {
        Form form = new() { BackColor = Color.Red };
        WocButton button = new();
        form.Controls.Add(button);
        var inner = Inner(button);
        inner.BorderColor = Color.Lime;
        inner.ButtonColor = Color.Blue;
        inner.OnHoverBorderColor = Color.Magenta;
        inner.OnHoverButtonColor = Color.Yellow;
        inner.DisabledBackColor = Color.Gray;

        // Pixels of the 55x25 capsule: the fill left of the text, the border band at the top
        // middle, and the outer edge there, which the parent's colour outlines.
        int[] Pixels()
        {
            using Bitmap bitmap = new(inner.Width, inner.Height);
            inner.DrawToBitmap(bitmap, new Rectangle(Point.Empty, inner.Size));
            return new[] { bitmap.GetPixel(8, 12).ToArgb(), bitmap.GetPixel(27, 2).ToArgb(), bitmap.GetPixel(27, 0).ToArgb() };
        }
        int[] normal = null, disabled = null, hover = null;
        form.Shown += (s, e) =>
        {
            normal = Pixels();
            button.Enabled = false;
            disabled = Pixels();
            button.Enabled = true;
            // Calls the protected OnMouseEnter by reflection to enter the hover state without a
            // real mouse.
            typeof(Control).GetMethod("OnMouseEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(inner, new object[] { System.EventArgs.Empty });
            hover = Pixels();
            form.Close();
        };
        Futtat(form, 5000);

        // The corner pixel at (27, 0) lies outside the rounded border, so in every state it shows
        // the form's red.
        int red = Color.Red.ToArgb();
        Assert.Equal(new[] { Color.Blue.ToArgb(), Color.Lime.ToArgb(), red }, normal);
        Assert.Equal(new[] { Color.Gray.ToArgb(), Color.Lime.ToArgb(), red }, disabled);
        Assert.Equal(new[] { Color.Yellow.ToArgb(), Color.Magenta.ToArgb(), red }, hover);
    }
}
