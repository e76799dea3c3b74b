using System;
using System.Drawing;
using DialogueEngine.Objects;

namespace DialogueEngine.View
{
    /// <summary>
    /// Interface for Rendering backend (Console, Gdi+, DirectX, OpenGl)
    /// </summary>
    public class Renderer
    {
        /// <summary>
        /// String containing the Current Font Name
        /// </summary>
        string fontname = "";


        /// <summary>
        /// The height of the main renderer
        /// </summary>
        int rendererheight;

        /// <summary>
        /// The Width of the main renderer
        /// </summary>

        int rendererwidth;
        #region SetFonts

        /// <summary>
        /// Gets a specific font interface based on the given name and size
        /// </summary>
        /// <param name="Name">Name of the Font (System Wide or content mangagers name)</param>
        /// <param name="Size">Size of the Font</param>
        /// <returns>A Class Implementing the RenderFont interface</returns>
        public virtual RenderFont GetFont(string Name, float Size)
        {
            // The base renderer has no font source and always returns null. Callers must handle
            // null unless a backend overrides this.
            return null;
        }

        /// <summary>
        /// Sets the Current Font 
        /// </summary>
        /// <param name="fontname">Font Name, System Wide or Content Manager Based</param>
        public virtual void SetFontName(string fontname)
        {
            // Only the name is stored here. The Font property is a separate value, and setting one
            // does not update the other.
            this.fontname = fontname;
        }

        /// <summary>
        /// Gets or Sets a System Drawing Font
        /// </summary>
        public virtual System.Drawing.Font Font { get; set; }

        /// <summary>
        /// Gets Current Font Name
        /// </summary>
        /// <returns>A String containing the Current Font Name</returns>
        public virtual string GetFontName()
        {
            // This returns the empty string until SetFontName is called.
            return fontname;
        }


        #endregion

        /// <summary>
        /// Gets a Paragraph Structure based on the renderer text functions
        /// </summary>
        /// <returns>Paragraph Structure</returns>
        public virtual Paragraph GetParagraph()
        {
            // The base implementation returns null, and backends are expected to supply the
            // paragraph layout.
            return null;
        }

        /// <summary>
        /// Gets or Sets the Renderer Height. Often used for Transparent Rendering Targets
        /// </summary>
        public virtual int RendererHeight
        {
            // This is a plain stored value. The base class does not tie it to any real target size
            // or to Clear(width, height).
            get { return rendererheight; }
            set { rendererheight = value; }
        }

        /// <summary>
        /// Gets or Sets the Renderer Width. Often used for Transparent Rendering Targets
        /// </summary>
        public virtual int RendererWidth
        {
            // This is a plain stored value and is not checked against the target, so zero or
            // negative values are kept as given.
            get { return rendererwidth; }
            set { rendererwidth = value; }
        }

        /// <summary>
        /// Prints a Text on the Main Render Target
        /// </summary>
        /// <param name="x">X Position</param>
        /// <param name="y">Y Position</param>
        /// <param name="text">Text to Print</param>
        /// <param name="r">Color Red Component</param>
        /// <param name="g">Color Green Component</param>
        /// <param name="b">Color Blue Component</param>
        /// <param name="alpha">Text Transparency (255 = Oppaque)</param>
        public virtual void Print(int x, int y, string text, byte r, byte g, byte b, byte alpha)
        {
        }

        /// <summary>
        /// Prints a Text on a given Relative Point
        /// </summary>
        /// <param name="m">The Relative Point Matrix</param>
        /// <param name="text">Text to Print</param>
        /// <param name="r">Color Red Component</param>
        /// <param name="g">Color Green Component</param>
        /// <param name="b">Color Blue Component</param>
        /// <param name="alpha">Color Transparency (255 = Oppaque)</param>
        public virtual void Print(Matrix m, string text, byte r, byte g, byte b, byte alpha)
        {
        }

        /*Text Box Functions*/

        /// <summary>
        /// Prints a Text within a Box on the Main Render Target
        /// </summary>
        /// <param name="x">X Position</param>
        /// <param name="y">Y Position</param>
        /// <param name="width">Width of the Square</param>
        /// <param name="height">Height of the Square</param>
        /// <param name="text">The Text to Print</param>
        /// <param name="r">Color Red Component</param>
        /// <param name="g">Color Green Component</param>
        /// <param name="b">Color Blue Component</param>
        /// <param name="alpha">Color Transparency (255 = Oppaque)</param>
        public virtual void PrintBox(int x, int y, int width, int height, string text, byte r, byte g, byte b, byte alpha)
        {
            // The short overload forwards with left and top alignment. A backend that overrides
            // only the full overload serves both forms.
            PrintBox(x, y, width, height, text, r, g, b, alpha, TextAlignment.Left, TextAlignment.Top);
        }


        /// <summary>
        /// Prints a Text within a Box on the Main Render Target
        /// </summary>
        /// <param name="x">X Position</param>
        /// <param name="y">Y Position</param>
        /// <param name="width">Width of the Square</param>
        /// <param name="height">Height of the Square</param>
        /// <param name="text">The Text to Print</param>
        /// <param name="r">Color Red Component</param>
        /// <param name="g">Color Green Component</param>
        /// <param name="b">Color Blue Component</param>
        /// <param name="alpha">Color Transparency (255 = Oppaque)</param>
        /// <param name="horizontalalignment">Horizontal Alignment For the Text inside the box - Currently Not Implemented</param>
        /// <param name="verticalalignment">Vertical Alignment For the Text inside the box - Currently Not Implemented</param>
        public virtual void PrintBox(int x, int y, int width, int height, string text, byte r, byte g, byte b, byte alpha, TextAlignment horizontalalignment, TextAlignment verticalalignment)
        {
        }

        /// <summary>
        /// Prints Text within a Box on a Relative Point Matrix
        /// </summary>
        /// <param name="m">The Relative Point Matrix</param>
        /// <param name="width">Width of he Square</param>
        /// <param name="height">Height of the Square</param>
        /// <param name="text">The Text to Print</param>
        /// <param name="r">Color Red Component</param>
        /// <param name="g">Color Green Component</param>
        /// <param name="b">Color Blue Component</param>
        /// <param name="alpha">Color Transparency (255 = Oppaque)</param>
        public virtual void PrintBox(Matrix m, int width, int height, string text, byte r, byte g, byte b, byte alpha)
        {
        }

        /*Drawing Functions*/
        /// <summary>
        /// Draws a Semi Transparent Rectangle
        /// </summary>
        /// <param name="x">X Position</param>
        /// <param name="y">Y Position</param>
        /// <param name="width">Width of the Square</param>
        /// <param name="height">Height of the Square</param>
        /// <param name="r">Color Red Component</param>
        /// <param name="g">Color Green Component</param>
        /// <param name="b">Color Blue Component</param>
        /// <param name="alpha">Color Transparency (255 = Oppaque)</param>
        public virtual void DrawRect(int x, int y, int width, int height, byte r, byte g, byte b, byte alpha)
        {
        }

        /// <summary>
        /// Draws a Semi-Transparent Rectangle on a Relative Point
        /// </summary>
        /// <param name="m">The Relative Point Matrix</param>
        /// <param name="width">Width of the Rectangle</param>
        /// <param name="height">Height of the Rectangle</param>
        /// <param name="r">Color Red Component</param>
        /// <param name="g">Color Green Component</param>
        /// <param name="b">Color Blue Component</param>
        /// <param name="alpha">Color Transparency (255 = Oppaque)</param>
        public virtual void DrawRect(Matrix m, int width, int height, byte r, byte g, byte b, byte alpha)
        {
        }

        /// <summary>
        /// Draws a Semi-Transparent Box
        /// </summary>
        /// <param name="x">X Position</param>
        /// <param name="y">Y Position</param>
        /// <param name="width">Width of the Square</param>
        /// <param name="height">Height of the Square</param>
        /// <param name="r">Color Red Component</param>
        /// <param name="g">Color Green Component</param>
        /// <param name="b">Color Blue Component</param>
        /// <param name="alpha">Color Transparency (255 = Oppaque)</param>
        public virtual void DrawBox(int x, int y, int width, int height, byte r, byte g, byte b, byte alpha)
        {
        }

        /// <summary>
        /// Draws a Semi-Transparent Box on a Relative Point
        /// </summary>
        /// <param name="m">The Relative Point Matrix</param>
        /// <param name="width">Width of the Square</param>
        /// <param name="height">Height of the Square</param>
        /// <param name="r">Color Red Component</param>
        /// <param name="g">Color Green Component</param>
        /// <param name="b">Color Blue Component</param>
        /// <param name="alpha">Color Transparency (255 = Oppaque)</param>

        public virtual void DrawBox(Matrix m, int width, int height, byte r, byte g, byte b, byte alpha)
        {
        }

        /// <summary>
        /// Draws a Semi-Transparent Line
        /// </summary>
        /// <param name="startx">Line Start X Position</param>
        /// <param name="starty">Line Start Y Position</param>
        /// <param name="endx">Line End X Position</param>
        /// <param name="endy">Line End Y Position</param>
        /// <param name="width">Width of the Rectangle</param>
        /// <param name="r">Color Red Component</param>
        /// <param name="g">Color Green Component</param>
        /// <param name="b">Color Blue Component</param>
        /// <param name="alpha">Color Transparency (255 = Oppaque)</param>
        public virtual void DrawLine(int startx, int starty, int endx, int endy, int width, byte r, byte g, byte b, byte alpha)
        {
        }

        /// <summary>
        /// Draws a Semi-Transparent Line on a Relative Point Matrix
        /// </summary>
        /// <param name="m">The Relative Point Matrix</param>
        /// <param name="startx">Line Start X Position</param>
        /// <param name="starty">Line Start Y Position</param>
        /// <param name="endx">Line End X Position</param>
        /// <param name="endy">Line End Y Position</param>
        /// <param name="thickness">Line Thickness</param>
        /// <param name="r">Color Red Component</param>
        /// <param name="g">Color Green Component</param>
        /// <param name="b">Color Blue Component</param>
        /// <param name="alpha">Line Transparency (255 = Oppaque)</param>
        public virtual void DrawLine(Matrix m, int startx, int starty, int endx, int endy, int thickness, byte r, byte g, byte b, byte alpha)
        {
        }

        /// <summary>
        /// Draws a Line on a Relative Point Matrix
        /// </summary>
        /// <param name="m">The Relative Point Matrix</param>
        /// <param name="width">Width of the Line</param>
        /// <param name="heigth">Height of the Line</param>
        /// <param name="thickness">Thickness of the Line</param>
        /// <param name="r">Color Red Component</param>
        /// <param name="g">Color Green Component</param>
        /// <param name="b">Color Blue Component</param>
        /// <param name="alpha">Line Transparency (255 = Oppaque)</param>
        public virtual void DrawLine(Matrix m, int width, int heigth, int thickness,  byte r, byte g, byte b, byte alpha)
        {
        }

        /*Color and Alpha Channel Applicable to All Drawings|Text|Textures*/
        /// <summary>
        /// Gets a Render Texture Class Based on a Specific Name
        /// </summary>
        /// <param name="Name">Name of the Texture / Resource Manager Name</param>
        /// <returns>Class Implementing the RenderTexture Class</returns>
        public virtual RenderTexture GetTexture(String Name) {
            // Lookup by name has no base source, so this returns null. Callers must check the
            // result before calling Render.
            return null;
        }

        /// <summary>
        /// Gets a Render Texture Class from a SystemDrawing Bitmap
        /// </summary>
        /// <param name="b">The Bitmap</param>
        /// <returns>Class Implementing the RenderTexture Class</returns>
        public virtual RenderTexture GetTexture(Bitmap b)
        {
            // The base class builds no texture from the bitmap and returns null.
            return null;
        }

        /// <summary>
        /// Captures the Renderer Contents into a SystemDrawing Bitmap
        /// </summary>
        /// <param name="width">Width of the bitmap</param>
        /// <param name="height">height of the bitmap</param>
        /// <returns></returns>
        public virtual Bitmap ScreenShot(int width, int height)
        {
            // The base renderer captures nothing and returns null rather than an empty bitmap.
            return null;
        }

        /// <summary>
        /// Clears the Main RenderTarget
        /// </summary>
        public virtual void Clear()
        {
        }

        /// <summary>
        /// Clears the Main RenderTarget with a Specific Width and Height
        /// </summary>
        /// <param name="width">Width of the Main Render Target</param>
        /// <param name="height">Height of the Main Render Target</param>
        public virtual void Clear(int width, int height)
        {
        }

        /*Additional      Helper Methods*/
        /// <summary>
        /// Gets the Width of a Specific Text Using the Actual Renderer String Printing  Methods
        /// </summary>
        /// <param name="text">Specific Text</param>
        /// <returns>Width of the Text Rendered</returns>
        public virtual int GetWidth(string text)
        {
            // Zero is the base result for any text, including empty text. Layout code that divides
            // by this value needs a backend override.
            return 0;
        }

        /// <summary>
        /// Gets the Height of a Specific Text Using the Actual Renderer String Printing Methods
        /// </summary>
        /// <param name="text">Specific Text</param>
        /// <returns>Height of the Text Rendered</returns>
        public virtual int GetHeight(string text)
        {
            // The base class returns 0 for every string.
            return 0;
        }

        /// <summary>
        /// Gets the Width of a Specific Text Using the System Drawing Font Settings
        /// </summary>
        /// <param name="text">Specific Text</param>
        /// <returns>Width of the Text</returns>
        public virtual int GetTextWidth(string text)
        {
            // This returns 0 until a backend measures with its font.
            return 0;
        }

        /// <summary>
        /// Gets the Height of a Specific Text Using the System Drawing Font Settings
        /// </summary>
        /// <param name="text">Specific Text</param>
        /// <returns>Height of the Text</returns>
        public virtual int GetTextHeight(string text)
        {
            // This returns 0 until a backend measures with its font.
            return 0;
        }

        /// <summary>
        /// Gets the Height of a Font's Bounding Box
        /// </summary>
        /// <returns>Height of the Font's Bounding Box</returns>
        public virtual float GetFontHeight()
        {
            // The base renderer reports a font height of 0.
            return 0;
        }
    }

    /// <summary>
    /// Interface for Rendering Textures based on different backends
    /// </summary>
    public class RenderTexture
    {
        /// <summary>
        /// This is the renderer that built the texture, and Copy passes it on to the new instance.
        /// It may be null when the blank constructor was used.
        /// </summary>
        private Renderer mycreator;

        /// <summary>
        /// Gets or Sets the renderer which created this texture
        /// </summary>
        public Renderer Creator {
            get { return mycreator; }
            set { mycreator = value; }
        }

        /// <summary>
        /// Clones a RenderTexture Instance and Returns a New Copy
        /// </summary>
        /// <returns></returns>
        public virtual RenderTexture Copy() {
            // The copy carries every field, with an offset of its own so moving one does not move
            // the other.
            RenderTexture copy = (RenderTexture)MemberwiseClone();
            copy.OffSet = new Position(offSet);
            return copy;
        }

        //Texture Filename
        private String filename;
        private string name;

        /// <summary>
        /// Gets or Sets the Filename of the Texture
        /// </summary>
        public String Filename { 
            get {return filename;}
            set { filename = value; }
        }

        /// <summary>
        /// Gets or Sets the Name of the Texture
        /// </summary>
        public string Name {
            get { return name; }
            set { name = value; }
        }

        /*Alpha and Color Channels*/
        public float R;
        public float G;
        public float B;
        public float A;

        /// <summary>
        /// The offset is a reference type, so a Position handed to OffSet is shared with the caller
        /// rather than copied.
        /// </summary>
        private Position offSet;

        /// <summary>
        /// Texture Rendering Offset
        /// </summary>
        public Position OffSet {
            get { return offSet; }
            set { offSet = value; }
        }

        /// <summary>
        /// Creates a Blank Texture
        /// </summary>
        public RenderTexture() {
            // A blank texture starts fully opaque with no tint: every channel is 1, on the 0 to 1
            // float scale that SetColor uses.
            R = 1f;
            G = 1f;
            B = 1f;
            A = 1f;
            OffSet = new Position(0, 0, 0);
        }

        /// <summary>
        /// Creates a Texture From a File
        /// </summary>
        /// <param name="filename">Path of the Texture</param>
        /// <param name="creator">The Renderer who creates this texture (if in doubt use mainwindow.Renderer)</param>
        public RenderTexture(String filename, Renderer creator)
        {
            // Unlike the blank constructor, this one leaves R, G, B and A at 0. Callers that want
            // the texture visible with no tint must call SetColor afterwards.
            Filename = filename;
            this.mycreator = creator;
            // OffSet is created here so that renderers can read it without a null check.
            this.OffSet = new Position(0, 0, 0);
        }

        /// <summary>
        /// Disposes of a texture and its resourece
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Renders a texture on the main render target
        /// </summary>
        /// <param name="r">Position and Size in which to draw the Texture</param>
        public virtual void Render(Rectangle r)
        {
        }

        /// <summary>
        /// Renders a texture on a specific target
        /// </summary>
        /// <param name="target">The Target Renderer Where to Draw the Texture</param>
        /// <param name="r">Position and Size in which to draw the Texture</param>
        public virtual void Render(Renderer target, Rectangle r)
        {
        }

        /// <summary>
        /// Renders a texture on the main render target with a specific size, at point 0,0
        /// </summary>
        /// <param name="Width">Width in which to draw the Texture</param>
        /// <param name="Height">Height in which to draw the Texture</param>

        public virtual void Render(float Width, float Height)
        {
        }

        /// <summary>
        /// Renders a texture relative to a specific point Matrix
        /// </summary>
        /// <param name="m">The Relative Point Matrix in which to Draw the Texture</param>
        /// <param name="Width">Width in which to draw the Texture</param>
        /// <param name="Height">Height in which to draw the Texture</param>
        public virtual void Render(Matrix m, float Width, float Height)
        {
        }

        /// <summary>
        /// Sets the Texutre Current Color and Alpha Channels
        /// </summary>
        /// <param name="Red">Red channel Float (rgb/255.0f)</param>
        /// <param name="Green">Green channel Float (rgb/255.0f)</param>
        /// <param name="Blue">Blue channel Float (rgb/255.0f)</param>
        /// <param name="Alpha">Alpha channel Float (0.0f transparent - 1.0f opaque)</param>
        public virtual void SetColor(float Red, float Green, float Blue, float Alpha)
        {
            // The values are stored as given, with no clamping. Backends expect each channel on
            // the 0 to 1 scale, not the 0 to 255 byte scale used by the Renderer drawing methods.
            this.R = Red;
            this.G = Green;
            this.B = Blue;
            this.A = Alpha;
        }

        /// <summary>
        /// Gets the Current Width of the Texture
        /// </summary>
        /// <returns></returns>
        public virtual float GetWidth()
        {
            // The width comes from the region stored by the last RenderRegion call, not from the
            // file or SkinRect. Before any RenderRegion call the region is the default Rectangle,
            // so this returns 0.
            return this.region.Width;
        }

        /// <summary>
        /// Gets the Current Height of the texture
        /// </summary>
        /// <returns></returns>
        public virtual float GetHeight()
        {
            // Like GetWidth, this reads the region stored by the last RenderRegion call. It
            // returns 0 until RenderRegion has run once.
            return this.region.Height;
        }

        /// <summary>
        /// The source rectangle is kept for backends. The base class never reads it when drawing or
        /// sizing.
        /// </summary>
        private Rectangle skinRectangle;

        /// <summary>
        /// Gets or Sets the Texture Source Rectangle
        /// </summary>
        public virtual Rectangle SkinRect {
            get { return skinRectangle; }
            set { skinRectangle = value; }
        }


        private Rectangle actualSizeTexture;

        /// <summary>
        /// Gets or Sets the Texture Actual Size Rectangle
        /// </summary>
        public virtual Rectangle ActualSizeT {
            get { 
                // Rectangle is a struct, so this comparison goes through the lifted nullable
                // operator and never holds. The getter returns the field as it stands, which is
                // the default Rectangle until it is set.
                if (actualSizeTexture == null)
                {
                    actualSizeTexture = new Rectangle();
                }
                return actualSizeTexture; }
            set { actualSizeTexture = value; }
        }

        //Texture Region
        private Rectangle region = new Rectangle();

        /// <summary>
        /// Renders a Specific Texture Region
        /// </summary>
        /// <param name="r"></param>
        /// <param name="region"></param>
        public virtual void RenderRegion(Rectangle r, Rectangle region)
        {
            // The base class only stores the region and draws nothing. Overrides that draw should
            // still store it, because GetWidth and GetHeight read their size from this field.
            this.region = region;
        }
    }

    /// <summary>
    /// Horizontal and vertical values share one enum, so the full PrintBox overload accepts any
    /// value for either axis. Centered is the only value that fits both.
    /// </summary>
    public enum TextAlignment {
        Left,
        Right,
        Top,
        Bottom,
        Centered
    }

}
