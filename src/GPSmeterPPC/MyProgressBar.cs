/*
 * Draws a progress bar by hand: OnPaint fills the control with BackColor, draws a dark one-pixel
 * border, then fills a ForeColor bar whose width scales Value within Minimum to Maximum. Each
 * property setter calls Invalidate, so any change repaints the control.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace GPSmeterPPC
{
    public class MyProgressBar : Control
    {
    private IContainer components;
    private double maximum = 0;
	  public double Maximum { get { return maximum; } set { maximum = value; Invalidate(); } }
    private double minimum = 0;
    public double Minimum { get { return minimum; } set { minimum = value; Invalidate(); } }
    private double value = 0;
    public double Value { get { return this.value; } set { this.value = value; Invalidate(); } }
    public MyProgressBar() : base() {InitializeComponent();}
    protected override void Dispose(bool disposing) {if (disposing && components != null) {components.Dispose();} base.Dispose(disposing);}
    private void InitializeComponent() {this.components = new Container();}

    protected override void OnPaint(PaintEventArgs pe)
    {
      using (SolidBrush back = new SolidBrush(this.BackColor))
        pe.Graphics.FillRectangle(back, 0, 0, this.Width, this.Height);
      using (Pen border = new Pen(Color.FromArgb(0, 25, 25)))
        pe.Graphics.DrawRectangle(border, 0, 0, this.Width - 1, this.Height - 1);
       int w = 0;
      // The bar width stays 0 unless a bound is positive and the bounds differ. For example, Width
      // 102, Minimum 0, Maximum 10 and Value 5 give 100 * 5 / 10 = 50 pixels.
      if (maximum > 0 || minimum > 0)
        if (maximum != minimum)
          w = (int) Math.Round((this.Width - 2) * (value - minimum) / (maximum - minimum));
      using (SolidBrush bar = new SolidBrush(this.ForeColor))
        pe.Graphics.FillRectangle(bar, 1, 1, w, this.Height - 2);
      base.OnPaint(pe);
    }

    /// <summary>
    /// Left empty because OnPaint already fills the whole area, so no separate background erase is
    /// done.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e) {}



    }
}
