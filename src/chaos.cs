//a windows form which contains tools which demonstrate the chaos game at work
//and allows user to draw their own fractals

//namespaces to use - do NOT add more than what is already there

using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

internal class chaos : Form
{
  #region constants
  private static int WIDTH_EXTRA=8;
  private static int HEIGHT_EXTRA=27;
  private static int CONTROLS=141;
  /// <summary>
  /// The extras are the window border and title bar, so WIDTH and HEIGHT are client-area sizes. By
  /// default WIDTH=632 and HEIGHT=480+141-27=594.
  /// </summary>
  private static int WIDTH=640-WIDTH_EXTRA;
  private static int HEIGHT=480+CONTROLS-HEIGHT_EXTRA;
  private static int MINX=10;
  private static int MAXX=WIDTH-10;
  private static int MINY=10;
  /// <summary>
  /// This is the bottom of the area where vertices may go; everything below is the control band.
  /// </summary>
  private static int MAXY=HEIGHT-10-(CONTROLS-22);
  /// <summary>
  /// These are the centre of the vertex area, 316 by 237 with the defaults. Presets position their
  /// shapes from these.
  /// </summary>
  private static int MIDX=(MINX+MAXX)/2;
  private static int MIDY=(MINY+MAXY)/2;
  #endregion constants

  #region data
  #region controls
  // declare controls here
  private Button b_go,b_clr;
  private TextBox t_i,t_r,t_s,t_v;
  private ComboBox cb_clr;
  private TextBox t_theta;
  private ComboBox cb_pre;
  private Label l_i,l_r,l_theta,l_clr,l_pre,l_s,l_v;
  #endregion controls
  
  PointF p; //point being drawn by user
  #region etc.
  private System.ComponentModel.Container components = null;
  //the chaos game will repeat this many times
  private int i=10000;
  //the number of available vertices
  private int n=0;
  //the ratio the point is closer to each of its vertices
  private float r=0.5f;
  //the anti-clockwise angle by which the points are roteated between iterations
  private int theta=0;
  //the diameter of the ellipse that represents the vertices
  private int v_size=5;
  //the diameter of the ellipse that represents the points
  private int size=1;
  //a seeded random number generator for choosing random vertices
  private Random rnd=new Random();  
  //the list of vertices
  private List<PointF> pts=new List<PointF>();  
  //whether to draw or not
  private bool go=false;
  //the colour to draw with
  private Pen pn=new Pen(Color.Black,0);    
  #endregion etc.
  #endregion data

  //constructor
  //called when the program starts
  public chaos(string [] args)
  {   
    
    SuspendLayout();

    #region controls
    
    //////////////////
    //setup controls//
    //////////////////
    
    //the label for the 'i' textbox
    l_i=new Label();
    l_i.Name="l_i";
    l_i.Size=new Size(50,22);
    l_i.Text="i=10000";
    // Labels sit one row of 22 pixels above their input boxes. This row must match the matching
    // line in OnResize.
    l_i.Location=new Point(10,HEIGHT-25-22-25-22);
    
    //the 'i' textbox
    t_i=new TextBox();
    t_i.Name="t_i";
    t_i.Size=new Size(50,22);
    t_i.Text=i.ToString();
    t_i.Location=new Point(10,HEIGHT-25-25-22);
    t_i.TabIndex=1;
    
    //the label for the 'r' textbox
    l_r=new Label();
    l_r.Name="l_r";
    l_r.Size=new Size(125,22);
    l_r.Text="r=0.5[,0.33[,...]]";
    l_r.Location=new Point(70,HEIGHT-25-22-25-22);
    
    //the 'r' textbox
    t_r=new TextBox();
    t_r.Name="t_r";
    t_r.Size=new Size(125,22);
    t_r.Text=r.ToString();
    t_r.Location=new Point(70,HEIGHT-25-25-22);
    t_r.TabIndex=2;
    
    //the label for the 'theta' textbox
    l_theta=new Label();
    l_theta.Name="l_theta";
    l_theta.Size=new Size(125,22);
    l_theta.Text="theta=0[,90[,...]]";
    l_theta.Location=new Point(205,HEIGHT-25-22-25-22);
    
    //the 'theta' textbox
    t_theta=new TextBox();
    t_theta.Name="t_theta";
    t_theta.Size=new Size(125,22);
    t_theta.Text=theta.ToString();
    t_theta.Location=new Point(205,HEIGHT-25-25-22);
    t_theta.TabIndex=3;

    //the label for the colour combo box
    l_clr=new Label();
    l_clr.Name="l_clr";
    l_clr.Size=new Size(60,22);
    l_clr.Text="Color:";
    l_clr.Location=new Point(340,HEIGHT-25-22-25-22);
    
    //the colour combo box
    cb_clr=new ComboBox();
    cb_clr.Name="cb_clr";
    cb_clr.Size=new Size(60,22);
    cb_clr.Location=new Point(340,HEIGHT-25-25-22);
    cb_clr.TabIndex=4;
    cb_clr.Items.Add("Black");
    cb_clr.Items.Add("Red");
    cb_clr.Items.Add("Blue");
    cb_clr.Items.Add("Green");
    cb_clr.SelectedIndex=0;
    cb_clr.SelectedIndexChanged+=new System.EventHandler(SelectColor);
    
    //the label for the 's' textbox
    l_s=new Label();
    l_s.Name="l_s";
    l_s.Size=new Size(60,22);
    l_s.Text="Point Size:";
    l_s.Location=new Point(410,HEIGHT-25-22-25-22);

    //the 's' textbox
    t_s=new TextBox();
    t_s.Name="t_s";
    t_s.Size=new Size(60,22);
    t_s.Text=size.ToString();
    t_s.Location=new Point(410,HEIGHT-25-25-22);
    t_s.TabIndex=5;

    //the label for the 'v' textbox
    l_v=new Label();
    l_v.Name="l_v";
    l_v.Size=new Size(70,22);
    l_v.Text="Vertex Size:";
    l_v.Location=new Point(480,HEIGHT-25-22-25-22);

    //the 'v' textbox
    t_v=new TextBox();
    t_v.Name="t_v";
    t_v.Size=new Size(70,22);
    t_v.Text=v_size.ToString();
    t_v.Location=new Point(480,HEIGHT-25-25-22);
    t_v.TabIndex=6;
    
    //the label for the 'pre-defined' combo box
    l_pre=new Label();
    l_pre.Name="l_pre";
    l_pre.Size=new Size(250,22);
    l_pre.Text="Predefined Fractals:";
    l_pre.Location=new Point(10,HEIGHT-25-22);
    
    //the 'pre-defined' combo box
    cb_pre=new ComboBox();
    cb_pre.Name="cb_pre";
    // The preset box spans three quarters of the width, leaving room on the right for the two
    // buttons.
    cb_pre.Size=new Size((int)(WIDTH*0.75),22);
    cb_pre.Location=new Point(10,HEIGHT-25);
    cb_pre.TabIndex=7;
    cb_pre.Items.Add("Select Predefined Fractal:");
    cb_pre.Items.Add("Sierpinski Triangle (n=3 r=0.5 theta=0)");
    cb_pre.Items.Add("Sierpinski Triangle (n=3 r=0.5 theta=180,0,0)");
    cb_pre.Items.Add("Sierpinski Triangle (n=3 r=0.5 theta=-90,0,0)");
    cb_pre.Items.Add("Sierpinski Tree (n=3 r=0.5 theta=0,20,-20)");
    cb_pre.Items.Add("Snowflake (n=3 r=0.5 theta=180)");
    cb_pre.Items.Add("Koch (n=4 r=0.33 theta=0,-60,60,0)");
    cb_pre.Items.Add("Square (n=4 r=0.45 theta=0)");
    cb_pre.Items.Add("Square (n=4 r=0.5 theta=0)");
    cb_pre.Items.Add("Square (n=4 r=0.9 theta=0)");
    cb_pre.Items.Add("Pentagon (n=5 r=0.382 theta=0)");
    cb_pre.Items.Add("Hexagon (n=6 r=0.335 theta=0)");
    cb_pre.Items.Add("Octagon (n=8 r=0.295 theta=0)");
    cb_pre.Items.Add("Sierpinski Carpet (n=8 r=0.33 theta=0)");
    cb_pre.Items.Add("Starfish (n=11 r=0.2,0.96,... theta=0,-38,...)");
    cb_pre.Items.Add("Sierpinski Tetrahedron (n=4 r=0.5 theta=0)");
    cb_pre.SelectedIndex=0;
    cb_pre.SelectedIndexChanged+=new System.EventHandler(SelectPre);
    
    //the 'go' button
    b_go=new Button();      
    b_go.Name="b_go";
    b_go.Size=new Size(50,30);
    // GO and Clear are 50 wide with 10-pixel gaps, lined up against the right edge.
    b_go.Location=new Point(WIDTH-10-50-10-50,HEIGHT-35);
    b_go.Text="GO";
    b_go.TabIndex=0;
    b_go.Click += new System.EventHandler(Go);
    
    //the 'clear' button
    b_clr=new Button();      
    b_clr.Name="b_clr";
    b_clr.Size=new Size(50,30);
    b_clr.Location=new Point(WIDTH-10-50,HEIGHT-35);
    b_clr.Text="Clear";
    b_clr.TabIndex=8;
    b_clr.Click += new System.EventHandler(Clear);
    #endregion controls
    
    
    ////////////////////////////
    //setup the form and event//
    ////////////////////////////
    this.Name="The Chaos Game";
    ClientSize= new Size(WIDTH,HEIGHT);
    BackColor=Color.White;
    Text="The Chaos Game";
    StartPosition=FormStartPosition.WindowsDefaultLocation;
    this.Paint+=new PaintEventHandler(Redraw);
  	// Paint also runs the layout handler, so positions are recomputed on every repaint as well as
  	// on Resize.
  	this.Paint+=new PaintEventHandler(OnResize);
    this.MouseUp+=new MouseEventHandler(DrawPoint);
    this.Resize+=new EventHandler(OnResize);
    this.Controls.AddRange(new Control[]{b_go,b_clr,t_i,t_r,cb_clr,t_theta,cb_pre,l_i,l_r,l_theta,l_clr,l_pre,l_s,t_s,l_v,t_v});
    this.ResumeLayout(false);
  }
  
  // The dispose method is called when the form is disposed
  // It tidies up the components used by the form
  protected override void Dispose( bool disposing )
  {
    // components is never assigned here, so only the base dispose does any work unless a container
    // is added.
    if( disposing && (components != null) )
    {
      components.Dispose();
    }
    base.Dispose( disposing );
  }
  
  //if the window is resized/moved etc., this function is called
  //it is possible re-size the controls (but not recommended)
  private void OnResize(object sender, EventArgs e)
  {
    // The sender is the form itself, whether this runs from Resize or from Paint, so its outer
    // size is turned back into client size by removing the border allowances.
    Control c=(Control)sender;
    WIDTH=c.Size.Width-WIDTH_EXTRA;
    HEIGHT=c.Size.Height-HEIGHT_EXTRA;
    //------------
    MAXX=WIDTH-10;
    // The same layout rule as the field initialisers: the bottom 129 pixels are kept free of
    // vertices for the control rows. With the default form, MAXY is 594-10-119=465.
    MAXY=HEIGHT-10-(CONTROLS-22);
    MIDX=(MINX+MAXX)/2;
    MIDY=(MINY+MAXY)/2;
    //------------
    l_i.Location=new Point(10,HEIGHT-25-22-25-22);
    t_i.Location=new Point(10,HEIGHT-25-25-22);
    l_r.Location=new Point(70,HEIGHT-25-22-25-22);
    t_r.Location=new Point(70,HEIGHT-25-25-22);
    l_theta.Location=new Point(205,HEIGHT-25-22-25-22);
    t_theta.Location=new Point(205,HEIGHT-25-25-22);
    l_clr.Location=new Point(340,HEIGHT-25-22-25-22);
    cb_clr.Location=new Point(340,HEIGHT-25-25-22);
    l_pre.Location=new Point(10,HEIGHT-25-22);
    cb_pre.Location=new Point(10,HEIGHT-25);
    cb_pre.Size=new Size((int)(WIDTH*0.75),22);
    b_go.Location=new Point(WIDTH-10-50-10-50,HEIGHT-35);
    b_clr.Location=new Point(WIDTH-10-50,HEIGHT-35);
    l_s.Location=new Point(410,HEIGHT-25-22-25-22);
    t_s.Location=new Point(410,HEIGHT-25-25-22);
    l_v.Location=new Point(480,HEIGHT-25-22-25-22);
    t_v.Location=new Point(480,HEIGHT-25-25-22);
  }
  
  //this method is called when the program is run
  [STAThread]
  static void Main(string [] args)
  {
    Application.Run(new chaos(args));
  }
  
  //draws a self similar fractal based on the 'pre-defined' combo box
  private void SelectPre(Object o,EventArgs e)
  {
    pts=new List<PointF>();
    // n must equal the number of vertices the preset adds, because getRandV picks indexes from 0
    // to n-1 rather than from pts.Count.
    n=0;
    PointF p;
    switch (cb_pre.SelectedIndex)
    {
      case 1: //sierpinski triangle
              n=3;
              t_i.Text="100000";
              t_r.Text="0.5";
              t_theta.Text="0";
              p=new PointF(MIDX,MINY);
              pts.Add(p);
              p=new PointF(MINX,MAXY);
              pts.Add(p);
              p=new PointF(MAXX,MAXY);
              pts.Add(p);
              break;
      case 2: //inverted sierpinski triangle
              n=3;
              t_i.Text="150000";
              t_r.Text="0.5";
              t_theta.Text="180,0,0";
              p=new PointF(MIDX,FRACY(0.33375));
              pts.Add(p);
              p=new PointF(FRACX(0.11125),MAXY);
              pts.Add(p);
              p=new PointF(FRACX(0.88875),MAXY);
              pts.Add(p);
              break;
      case 3: //sideways sierpinski triangle
              n=3;
              t_i.Text="70000";
              t_r.Text="0.5";
              t_theta.Text="-90,0,0";
              p=new PointF(MIDX,FRACY(0.25125));
              pts.Add(p);
              p=new PointF(FRACX(0.11125),FRACY(0.9175));
              pts.Add(p);
              p=new PointF(FRACX(0.88875),FRACY(0.9175));
              pts.Add(p);
              break;
      case 4: //sierpinski tree
              n=3;
              t_i.Text="150000";
              t_r.Text="0.5";
              t_theta.Text="0,20,-20";
              p=new PointF(MIDX,MINY);
              pts.Add(p);
              p=new PointF(MINX,FRACY(0.75));
              pts.Add(p);
              p=new PointF(MAXX,FRACY(0.75));
              pts.Add(p);
              break;
      case 5: //snowflake
              n=3;
              t_i.Text="150000";
              t_r.Text="0.5";
              t_theta.Text="180";
              p=new PointF(MIDX,FRACY(0.35625));
              pts.Add(p);
              p=new PointF(FRACX(0.33375),FRACY(0.64375));
              pts.Add(p);
              p=new PointF(FRACX(0.66625),FRACY(0.64375));
              pts.Add(p);
              break;
      case 6: //koch curve
              n=4;
              t_i.Text="50000";
              t_r.Text="0.3333333333";
              t_theta.Text="0,-60,60,0";
              p=new PointF(MINX,MIDY);
              pts.Add(p);
              p=new PointF(FRACX(0.36),FRACY(0.34));
              pts.Add(p);
              p=new PointF(FRACX(0.64125),FRACY(0.34));
              pts.Add(p);
              p=new PointF(MAXX,MIDY);
              pts.Add(p);
              break;  
      case 7: //square
              n=4;
              t_i.Text="140000";
              t_r.Text="0.45";
              t_theta.Text="0";
              p=new PointF(MIDX,MINY);
              pts.Add(p);
              p=new PointF(MINX,MIDY);
              pts.Add(p);
              p=new PointF(MAXX,MIDY);
              pts.Add(p);
              p=new PointF(MIDX,MAXY);
              pts.Add(p);
              break;
      case 8: //square
              n=4;
              t_i.Text="70000";
              t_r.Text="0.5";
              t_theta.Text="0";
              p=new PointF(MIDX,MINY);
              pts.Add(p);
              p=new PointF(MINX,MIDY);
              pts.Add(p);
              p=new PointF(MAXX,MIDY);
              pts.Add(p);
              p=new PointF(MIDX,MAXY);
              pts.Add(p);
              break;  
      case 9: //square
              n=4;
              t_i.Text="70000";
              t_r.Text="0.9";
              t_theta.Text="0";
              p=new PointF(MIDX,MINY);
              pts.Add(p);
              p=new PointF(MINX,MIDY);
              pts.Add(p);
              p=new PointF(MAXX,MIDY);
              pts.Add(p);
              p=new PointF(MIDX,MAXY);
              pts.Add(p);
              break; 
      case 10: //pentagon
              n=5;
              t_i.Text="200000";
              t_r.Text="0.382";
              t_theta.Text="0";
              for (int i=1;i<=5;i++)
              {
                // The pentagon vertices lie on an ellipse with horizontal radius MIDX and vertical
                // radius MIDY, centred at (MIDX, FRACY(0.5375)).
                p=new PointF(MIDX+MIDX*(float)Math.Cos(((2*i*Math.PI/5)+60)),FRACY(0.5375)+MIDY*(float)Math.Sin(((2*i*Math.PI/5)+60)));
                pts.Add(p);
              } 
              break; 
      case 11:  //hexagon
                n=6;
                t_i.Text="200000";
                t_r.Text="0.335";
                t_theta.Text="0";
                p=new PointF(MIDX,MINY);
                pts.Add(p);
                p=new PointF(MINX,FRACY(0.25));
                pts.Add(p);
                p=new PointF(MAXX,FRACY(0.25));
                pts.Add(p);
                p=new PointF(MINX,FRACY(0.75));
                pts.Add(p);
                p=new PointF(MAXX,FRACY(0.75));
                pts.Add(p);
                p=new PointF(MIDX,MAXY);
                pts.Add(p);
                break;
                     
      case 12:  //octagon
                n=8;
                t_i.Text="250000";
                t_r.Text="0.295";
                t_theta.Text="0";
                p=new PointF(FRACX(0.2925),MINY);
                pts.Add(p);
                p=new PointF(FRACX(0.7075),MINY);
                pts.Add(p);
                p=new PointF(MINX,FRACY(0.2925));
                pts.Add(p);
                p=new PointF(MAXX,FRACY(0.2925));
                pts.Add(p);
                p=new PointF(MINX,FRACY(0.7075));
                pts.Add(p);
                p=new PointF(MAXX,FRACY(0.7075));
                pts.Add(p);
                p=new PointF(FRACX(0.2925),MAXY);
                pts.Add(p);
                p=new PointF(FRACX(0.7075),MAXY);
                pts.Add(p);
                break;
                
      case 13:  //sierpinski carpet
                n=8;
                t_i.Text="300000";
                t_r.Text="0.3333333333";
                t_theta.Text="0";
                p=new PointF(FRACX(0.1),FRACY(0.1));
                pts.Add(p);
                p=new PointF(MIDX,FRACY(0.1));
                pts.Add(p);
                p=new PointF(FRACX(0.9),FRACY(0.1));
                pts.Add(p);
                p=new PointF(FRACX(0.1),MIDY);
                pts.Add(p);
                p=new PointF(FRACX(0.9),MIDY);
                pts.Add(p);
                p=new PointF(FRACX(0.1),FRACY(0.9));
                pts.Add(p);
                p=new PointF(MIDX,FRACY(0.9));
                pts.Add(p);
                p=new PointF(FRACX(0.9),FRACY(0.9));
                pts.Add(p);
                break;
                
      case 14:  //starfish
                n=11;
                t_i.Text="250000";
                // Entry 0, for the corner vertex, shrinks by 0.2. Every other entry shrinks by
                // 0.9615 and pairs with a -38 degree turn about the centre.
                t_r.Text="0.2,0.961538461538461538461538461538,0.961538461538461538461538461538,0.961538461538461538461538461538,0.961538461538461538461538461538,0.961538461538461538461538461538,0.961538461538461538461538461538,0.961538461538461538461538461538,0.961538461538461538461538461538,0.961538461538461538461538461538,0.961538461538461538461538461538,0.961538461538461538461538461538";
                t_theta.Text="0,-38,-38,-38,-38,-38,-38,-38,-38,-38,-38,-38";
                // The first vertex is off-centre, and the remaining ten all share the centre
                // point.
                p=new PointF(FRACX(0.1),FRACY(0.2));
                pts.Add(p);
                for (int i=0;i<10;i++)
                {
                  p=new PointF(MIDX,MIDY);
                  pts.Add(p);
                }
                break;
                
      case 15:  //sierpinski tetrahedron
                n=4;
                t_i.Text="250000";
                t_r.Text="0.5";
                t_theta.Text="0";
                p=new PointF(FRACX(0.565820312),FRACY(0.020833333));
                pts.Add(p);
                p=new PointF(FRACX(0.196679687),FRACY(0.639583333));
                pts.Add(p);
                p=new PointF(FRACX(0.790820312),FRACY(0.963020833));
                pts.Add(p);
                p=new PointF(FRACX(0.744726562),FRACY(0.348958333));
                pts.Add(p);
                break;
    }
    Invalidate();
  }
  
  //converts from range <0,1] to specific x co-ordinate between MIN and MAX
  private int FRACX(double d)
  {
    // This maps a fraction of the vertex area to a pixel, rounding down. With MINX=10 and
    // MAXX=622, 0.5 gives (int)(612*0.5)+10=316.
    return ((int)((MAXX-MINX)*d))+MINX;
  }
  
  //converts from range <0,1] to specific y co-ordinate between MIN and MAX
  private int FRACY(double d)
  {
    return ((int)((MAXY-MINY)*d))+MINY;
  }

  //if the mouse button is released, draw a vertex at that point
  private void DrawPoint(Object o,MouseEventArgs e)
  {
    // Clicks in the control band or margins are ignored, so vertices stay inside the area the
    // presets use.
    if ((e.X>=MINX)&&(e.X<=MAXX)&&(e.Y>=MINY)&&(e.Y<=MAXY))
    {
      p=new PointF(e.X,e.Y);
      pts.Add(p);
      // n is kept in step with pts so that clicked vertices can be chosen by getRandV.
      n++;
      Invalidate();
    }
  }

  //updates the drawing colour if another colour is selected
  private void SelectColor(Object o,EventArgs e)
  {
    // Only the pen's colour is used, as the fill for a SolidBrush; its width of 0 plays no part.
    switch (cb_clr.SelectedItem.ToString())
    {
      case "Black":pn=new Pen(Color.Black,0);
                   break;
      case "Red":pn=new Pen(Color.Red,0);
                 break;
      case "Blue":pn=new Pen(Color.Blue,0);
                  break;      
      case "Green":pn=new Pen(Color.Green,0);      
                   break;      
    }
    Invalidate();
  }

  //chooses a random vertex
  //note wieghting based around  https://gamedev.stackexchange.com/a/150616
  private int getRandV()
  {
    //n vertices
    float [] weights=new float[n];
    // rndval falls in 0..99 and is matched against cumulative weights scaled to 100. For n=3 the
    // cut points are 33.3, 66.7 and 100, so vertex 0 gets 34 values, vertex 1 gets 33 and vertex 2
    // gets 33.
    int rndval=rnd.Next(100);
    for (int i=0;i<n;i++)
    {
      weights[i]=1f/n;
    }
    for (int i=0;i<n;i++)
    {
      float tpr=0;
      for (int j=0;j<=i;j++)
      {
        tpr+=weights[j];
      }
      if (rndval<(100f*tpr))
      {
        return i;
      }
    }
    // This is reached only when the float sum of the weights stays below 100 for every vertex, so
    // the last values would match nothing. A uniform pick covers that case.
    return rnd.Next(n);
  }

  //this method is called when the window is drawn/redrawn
  private void Redraw(Object o,PaintEventArgs e)
  {
    Graphics g=e.Graphics;
    if (pts.Count>0)
    {
      // Vertices are drawn first with the vertex size, then the jump dots, all in the current
      // colour.
      foreach (PointF p in pts)
      {
        draw(p,g,true);
      }
    }
    PointF prev_v=new PointF();
    if (pts.Count>0)
    {
      prev_v=pts[pts.Count-1];
    }
    if (go)
    {
      try
      {
        // If the text does not parse, i keeps the count from the last successful parse, which
        // starts at 10000.
        i=int.Parse(t_i.Text);
      }
      catch (Exception)
      {
        //ignore invalid value
      };
      for (int j=0;j<i;j++)
      {
        int idx=getRandV();
        PointF v;
        // A vertex equal to prev_v is rejected and drawn again, unless every vertex equals it. At
        // the start prev_v is the last vertex, so the first jump never aims at the point it starts
        // on. Later, prev_v is an interpolated point and rarely equals a vertex.
        for (v=pts[idx];v==prev_v&&!pts.TrueForAll(q=>q==prev_v);idx=getRandV(),v=pts[idx])                
          continue;
        // With a comma list, the value at the chosen vertex's index applies to that vertex. If the
        // list is too short, or an entry or the plain value does not parse, r keeps the value from
        // the previous jump.
        if (t_r.Text.Contains(","))
        {
          string[] r_vals=t_r.Text.Split(',');
          try
          {
            r=float.Parse(r_vals[idx]);
          }
          catch (Exception)
          {
            //ignore invalid value
          };
        }
        else
        {
          try
          {
            r=float.Parse(t_r.Text);
          }
          catch (Exception)
          {
            //ignore invalid value
          };
        }
        // theta follows the same per-vertex rule as r: a comma list is indexed by vertex, and a
        // missing or bad entry keeps the previous angle.
        if (t_theta.Text.Contains(","))
        {
          string[] theta_vals=t_theta.Text.Split(',');
          try
          {
            theta=int.Parse(theta_vals[idx]);
          }
          catch (Exception)
          {
            //ignore invalid value
          };
        }
        else
        {
          try
          {
            theta=int.Parse(t_theta.Text);
          }
          catch (Exception)
          {
            //ignore invalid value
          };
        }
        prev_v=interPoint(prev_v,v);
        draw(prev_v,g,false);
      }
      // The dots are drawn only during the paint that follows GO. Any later repaint, such as after
      // a resize, a colour change or a new vertex, shows just the vertices until GO is pressed
      // again.
      go=false;
    }
  }
  
  //if the 'go' button is pressed, redraw the window
  private void Go(Object o,EventArgs e)
  {
    // GO does nothing until at least three vertices exist.
    if (pts.Count>2)
    {
      go=true;
      Invalidate();
    }
  }
  
  //if the 'clear' button is pressed, clear the window
  private void Clear(Object o,EventArgs e)
  {
    pts=new List<PointF>();
    n=0;
    // This re-enables GO after the vertices are cleared.
    b_go.Enabled=true;
    Invalidate();
  }

  //draw a point or vertex ('b' is true) at the specifed point in the specifed location
  private void draw(PointF p,Graphics g,bool b)
  {
    // The sizes are read again on every dot, so a change in the boxes takes effect on the next
    // paint; a size that does not parse keeps the last good one.
    try
    {
      size=int.Parse(t_s.Text);
    }
    catch (Exception)
    {
      //ignore invalid value
    };
    try
    {
      v_size=int.Parse(t_v.Text);    
    }
    catch (Exception)
    {
      //ignore invalid value
    };
    // The rectangle starts at p, so each dot extends right and down from its point rather than
    // being centred on it.
    using (SolidBrush br=new SolidBrush(pn.Color))
      g.FillEllipse(br,new RectangleF(p,new SizeF(b?v_size:size,b?v_size:size)));
  }

  //converts a point between 2 vertices
  private PointF interPoint(PointF p,PointF v)
  { 
    // This moves the point toward v so it ends up r times its old distance from v. For p.X=0,
    // v.X=100 and r=0.25: 100*0.75+0=75. For p.X=100, v.X=0: 100*0.25+0=25. Either way the new
    // point is 25 from v. r=0.5 gives the midpoint.
    float x=Math.Abs(p.X-v.X)*(p.X<v.X?1-r:r)+Math.Min(p.X,v.X);
    float y=Math.Abs(p.Y-v.Y)*(p.Y<v.Y?1-r:r)+Math.Min(p.Y,v.Y);
    // The rotation pivots on the vertex, so theta turns the copy of the shape that shrinks toward
    // that vertex.
    return Rotate(new PointF(x,y),v);
  }

  //rotates a point at v anti-clockwise
  private PointF Rotate(PointF p,PointF v)
  {
    float new_x, new_y;
    float theta_rads=theta*(float)Math.PI/180;
    // This is a standard rotation about v. Screen y grows downward, so a positive theta turns the
    // point clockwise as seen on screen. For theta=90 and p-v=(10,0), the result is v+(0,10),
    // directly below v.
    new_x=(p.X-v.X)*(float)Math.Cos(theta_rads)-(p.Y-v.Y)*(float)Math.Sin(theta_rads)+v.X;
    new_y=(p.Y-v.Y)*(float)Math.Cos(theta_rads)+(p.X-v.X)*(float)Math.Sin(theta_rads)+v.Y;
    return new PointF(new_x,new_y);
  }
}
