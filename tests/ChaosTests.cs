// Drives the real form, as Main builds it, and reads back what its Paint handlers draw.
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class ChaosTests
{
  // Shows the form and paints it once, as a window's first paint does; Paint also resets the
  // static layout fields to this form's size, whatever an earlier test left there.
  static chaos Open()
  {
    var f = new chaos(new string[0]);
    f.Show();
    Shot(f);
    return f;
  }

  static Bitmap Shot(chaos f)
  {
    var b = new Bitmap(f.ClientSize.Width, f.ClientSize.Height);
    f.DrawToBitmap(b, new Rectangle(Point.Empty, b.Size));
    return b;
  }

  static void Click(chaos f, int x, int y)
  {
    typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
      .Invoke(f, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
  }

  static void PlaceTriangle(chaos f)
  {
    Click(f, 100, 100);
    Click(f, 300, 100);
    Click(f, 200, 300);
  }

  static void Press(chaos f, string name) { ((Button)f.Controls[name]).PerformClick(); }

  static bool Marked(Color c) { return c.R < 200 || c.G < 200 || c.B < 200; }

  static int Count(Bitmap b, Rectangle r, Func<Color, bool> test)
  {
    int n = 0;
    for (int x = r.Left; x < r.Right; x++)
      for (int y = r.Top; y < r.Bottom; y++)
        if (test(b.GetPixel(x, y))) n++;
    return n;
  }

  static int Count(Bitmap b, Func<Color, bool> test) { return Count(b, new Rectangle(Point.Empty, b.Size), test); }

  [Fact]
  public void StartShowsTitleAndTwoRowsOfControls()
  {
    using (var f = Open())
    {
      Assert.Equal("The Chaos Game", f.Text);
      var row1 = new[] { "l_i", "l_r", "l_theta", "l_clr", "l_s", "l_v", "t_i", "t_r", "t_theta", "cb_clr", "t_s", "t_v" };
      var row2 = new[] { "l_pre", "cb_pre", "b_go", "b_clr" };
      Assert.True(row1.Max(n => f.Controls[n].Top) < row2.Min(n => f.Controls[n].Top));
      Assert.All(row1.Concat(row2), n => Assert.True(f.ClientRectangle.Contains(f.Controls[n].Bounds), n));
      Assert.Equal("GO", f.Controls["b_go"].Text);
    }
  }

  [Fact]
  public void SierpinskiPresetDrawsThreeCornersAndLeavesTheMiddleEmpty()
  {
    using (var f = Open())
    {
      ((ComboBox)f.Controls["cb_pre"]).SelectedIndex = 1;
      Assert.Equal(new[] { "100000", "0.5", "0" }, new[] { "t_i", "t_r", "t_theta" }.Select(n => f.Controls[n].Text));
      Press(f, "b_go");
      var b = Shot(f);
      // The vertex area runs from 10 to the width less 10 across, and from 10 to the height less
      // 129 down; the preset's corners are its top middle and its bottom corners.
      int w = f.ClientSize.Width - 20, h = f.ClientSize.Height - 139, midx = 10 + w / 2;
      Assert.True(Count(b, new Rectangle(midx - w / 8, 10 + h / 8, w / 4, h / 4), Marked) > 1000);
      Assert.True(Count(b, new Rectangle(10 + w / 8, 10 + 5 * h / 8, w / 4, h / 4), Marked) > 1000);
      Assert.True(Count(b, new Rectangle(10 + 5 * w / 8, 10 + 5 * h / 8, w / 4, h / 4), Marked) > 1000);
      Assert.Equal(0, Count(b, new Rectangle(midx - 40, 10 + 2 * h / 3 - 40, 80, 80), Marked));
    }
  }

  [Fact]
  public void ClickedVerticesArePlayedOnAndClicksOutsideTheAreaAreIgnored()
  {
    using (var f = Open())
    {
      Click(f, 100, 100);
      Click(f, 300, 100);
      Click(f, 200, f.ClientSize.Height - 100); // control band
      Click(f, 5, 200);                         // left margin
      int before = Count(Shot(f), Marked);
      Press(f, "b_go");
      Assert.Equal(before, Count(Shot(f), Marked));

      Click(f, 200, 300);
      Press(f, "b_go");
      var b = Shot(f);
      Assert.True(Count(b, Marked) > before + 1000);
      var inside = new Rectangle(100, 100, 206, 206);
      Assert.Equal(Count(b, Marked), Count(b, inside, Marked));

      // Three clicks on one spot: every vertex is the point the game starts on, and GO must end.
      Press(f, "b_clr");
      Click(f, 150, 150);
      Click(f, 150, 150);
      Click(f, 150, 150);
      Press(f, "b_go");
      var paint = new Thread(() => Shot(f)) { IsBackground = true };
      paint.Start();
      Assert.True(paint.Join(30000));
    }
  }

  [Fact]
  public void CommaListsTakeTheJumpedVertexEntryAndBadValuesKeepTheLastGoodOne()
  {
    using (var f = Open())
    {
      Click(f, 100, 100);
      Click(f, 200, 100);
      Click(f, 200, 200);
      int vertices = Count(Shot(f), Marked);
      f.Controls["t_i"].Text = "0";
      Press(f, "b_go");
      Assert.Equal(vertices, Count(Shot(f), Marked));
      f.Controls["t_i"].Text = "x";
      Press(f, "b_go");
      Assert.Equal(vertices, Count(Shot(f), Marked));

      // A bad plain r or theta keeps the last good one, here 0.5 and 0 from the start: the
      // Sierpinski triangle, whose middle quarter stays empty.
      f.Controls["t_i"].Text = "5000";
      f.Controls["t_r"].Text = "x";
      f.Controls["t_theta"].Text = "";
      Press(f, "b_go");
      var s = Shot(f);
      Assert.True(Count(s, Marked) > vertices + 500);
      Assert.Equal(0, Count(s, new Rectangle(158, 128, 12, 12), Marked));

      // Jumps to the second vertex, (200,100), halve the distance and turn half a circle; jumps to
      // the others land on them. So dots fall only on the lines from the second vertex to the
      // other two, on the far side of it by turns, and never on the plain midpoint (150,100).
      f.Controls["t_i"].Text = "5000";
      f.Controls["t_r"].Text = "0,0.5,0";
      f.Controls["t_theta"].Text = "0,180,oops";
      f.Controls["t_s"].Text = "3";
      Press(f, "b_go");
      var b = Shot(f);
      Assert.True(Marked(b.GetPixel(251, 101)));
      Assert.True(Marked(b.GetPixel(201, 51)));
      Assert.False(Marked(b.GetPixel(151, 101)));
      var rows = new Rectangle(0, 98, b.Width, 9);
      var column = new Rectangle(198, 0, 9, b.Height);
      Assert.Equal(Count(b, Marked), Count(b, rows, Marked) + Count(b, column, Marked) - Count(b, Rectangle.Intersect(rows, column), Marked));
    }
  }

  [Fact]
  public void RedColorsTheDotsAndVertexSizeSetsTheVertexSize()
  {
    using (var f = Open())
    {
      PlaceTriangle(f);
      Assert.False(Marked(Shot(f).GetPixel(110, 110)));
      f.Controls["t_v"].Text = "20";
      Assert.True(Marked(Shot(f).GetPixel(110, 110)));
      // Bad sizes keep the last good ones.
      f.Controls["t_v"].Text = "x";
      f.Controls["t_s"].Text = "";
      Assert.True(Marked(Shot(f).GetPixel(110, 110)));

      ((ComboBox)f.Controls["cb_clr"]).SelectedIndex = 1;
      Press(f, "b_go");
      var b = Shot(f);
      Assert.True(Count(b, c => c.R > 150 && c.G < 100 && c.B < 100) > 1000);
      Assert.Equal(0, Count(b, c => c.R < 100));
    }
  }

  [Fact]
  public void ClearRemovesTheVertices()
  {
    using (var f = Open())
    {
      PlaceTriangle(f);
      Press(f, "b_clr");
      Assert.Equal(0, Count(Shot(f), Marked));
      Press(f, "b_go");
      Assert.Equal(0, Count(Shot(f), Marked));
    }
  }

  [Fact]
  public void ResizeMovesTheButtonsAndTheVertexArea()
  {
    using (var f = Open())
    {
      Point go = f.Controls["b_go"].Location, clear = f.Controls["b_clr"].Location;
      f.Size = new Size(f.Width + 100, f.Height + 50);
      Assert.Equal(new Point(go.X + 100, go.Y + 50), f.Controls["b_go"].Location);
      Assert.Equal(new Point(clear.X + 100, clear.Y + 50), f.Controls["b_clr"].Location);
      // The preset's bottom right vertex sits at the new corner of the vertex area.
      ((ComboBox)f.Controls["cb_pre"]).SelectedIndex = 1;
      Assert.True(Marked(Shot(f).GetPixel(f.ClientSize.Width - 10 + 2, f.ClientSize.Height - 129 + 2)));
    }
  }
}
