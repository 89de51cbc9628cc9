/*
 * Collects 2D sprite and glyph draws in logical screen units and batches them into meshes, one per
 * run of steps that share a texture. Begin reads the screen aspect ratio, places the main camera,
 * sizes the logical area and builds the projection applied to every vertex. The image, slice and
 * text helpers all feed the texture-level Draw, which applies offsets, opacity, rotation and the
 * active clip rectangle, then queues a step. End or CallDraw sorts the queued steps by layer
 * depth, splits them into runs by texture and turns each run into a pooled mesh plus a flush step;
 * Flush then hands each flush step to its own Draw. The order is Begin, draws, End or CallDraw,
 * then Flush, and the projection, DPI values and draw offsets are static, so every instance shares
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.FScene.Content;
using AdvGame.Utils;
using UnityEngine;

namespace AdvGame.FScene.Graphics {
    public class FGraphics {
        /// <summary>
        /// When true, Begin moves the main camera to (DPI_FIXED, -1, -1) every frame, not only when
        /// the screen size changes.
        /// </summary>
        public static bool AutoFixDPIOffsetX = false;
        public static Color DEBUG_GREEN_COLOR = new Color(0f, 1f, 0f, 0.35f);
        public static Color DEBUG_RED_COLOR = new Color(1f, 0f, 0f, 0.35f);
        /// <summary>
        /// Changes how a clipped quad's corners are placed in the texture-level Draw: when set, the
        /// corners are pushed out by the clip overflow instead of matching the clipped rectangle.
        /// </summary>
        public static bool PageFold = false;
        public static readonly Rect EmptyRect = new Rect(0, 0, 0, 0);
        /// <summary>
        /// Aspect ratios (width / height) strictly between MAX_DPI and MIN_DPI leave DPI_FIXED at
        /// 1; any other ratio takes the linear correction in UpdateDpi and Begin. MIN_DPI is the
        /// larger of the two values.
        /// </summary>
        public static float MIN_DPI = 0.74f;
        public const float MAX_DPI = 0.5619792f;
        /// <summary>
        /// Screen width divided by screen height, refreshed by UpdateDpi and by Begin whenever the
        /// screen size changes.
        /// </summary>
        public static float DPI = 0;
        /// <summary>
        /// Horizontal factor used for the camera x position, the logical height and the
        /// projection's x scale.
        /// </summary>
        public static float DPI_FIXED = 0;
        /// <summary>
        /// Half-transparent black, used by FillScreen when no colour is given.
        /// </summary>
        public static readonly Color MASK_COLOR = new Color(0f, 0f, 0f, 0.5f);
        private const int INIT_SPRITE_COUNT = 256;
        /// <summary>
        /// Holds -1 until the first Begin; after that it is screen pixels per logical unit
        /// horizontally.
        /// </summary>
        public static float GuiScaleFactor = -1.0f;
        /// <summary>
        /// Projection built in Begin; every queued corner is multiplied by it in InternalFlush.
        /// </summary>
        public Matrix4x4 MVP {
            get {
                return m_modelViewProjectionMatrix;
            }
        }

        /// <summary>
        /// Multiplied into the alpha of both tint colours for every texture-level draw while it
        /// differs from 1.
        /// </summary>
        public float Opacity { get; internal set; }

        /// <summary>
        /// Extra scale applied only by the FImage overload of Draw; positions are also scaled about
        /// ScaleReference when that rectangle has a positive size.
        /// </summary>
        public float Scale { get; internal set; }

        /// <summary>
        /// Stroke colour for Text; white means no stroke, and any other colour draws four offset
        /// copies of each glyph underneath.
        /// </summary>
        public Color FontStroke { get; set; }


        /// <summary>
        /// Pivot rectangle for Scale; only its x and y are used as the pivot, and only when its
        /// width and height are both positive.
        /// </summary>
        public Rect? ScaleReference { get; internal set; }

        private bool m_hasBegun;
        /// <summary>
        /// Last rotation angle in radians, compared with the next rotated draw so the rotation
        /// matrix is rebuilt only when the angle changes.
        /// </summary>
        private double m_lastRotation;
        /// <summary>
        /// Static and used for two things: Begin stores the projection here and rebuilds it only
        /// while it is null or the screen size changed, and a rotated Draw overwrites it with its
        /// rotation matrix. UpdateDpi resets it to null so the next Begin rebuilds the bounds.
        /// </summary>
        private static Matrix4x4? m_cachedTransformMatrix = null;
        /// <summary>
        /// Kept separate from the cache above, so overwriting the cache with a rotation does not
        /// change the projection of vertices.
        /// </summary>
        private static Matrix4x4 m_modelViewProjectionMatrix;
        /// <summary>
        /// Mesh batches produced since the last Begin; Begin clears the list and Flush replays it.
        /// </summary>
        private List<TextureFlushStep> m_flushSteps;
        /// <summary>
        /// Quads queued since the last End or CallDraw, in call order; InternalEnd sorts and
        /// empties the list.
        /// </summary>
        private List<FGraphicsStep> m_steps;

        private DrawMode m_mode;
        public DrawMode Mode {
            get {
                return m_mode;
            }

            set {
                m_mode = value;
            }
        }

        private Shader m_shader;
        public Shader Shader {
            get {
                return m_shader;
            }

            private set {
                m_shader = value;
            }
        }
        private Shader m_fontShader;
        public Shader FontShader {
            get {
                return m_fontShader;
            }

            private set {
                m_fontShader = value;
            }
        }
        private Mesh m_mesh;
        public Mesh Mesh {
            get {
                return m_mesh;
            }

            private set {
                m_mesh = value;
            }
        }
        private Material m_material;
        public Material Material {
            get {
                return m_material;
            }

            private set {
                m_material = value;
            }
        }
        /// <summary>
        /// Clip rectangles saved by nested Clip calls; the outermost rectangle is not pushed, so
        /// the EndClip that finds the stack empty turns clipping off.
        /// </summary>
        private Stack<Rect> m_clipStack;
        private ObjectPool<Mesh> m_meshPool;
        private ObjectPool<FGraphicsStep> m_stepPool;
        private ObjectPool<TextureFlushStep> m_flushPool;
        private float m_viewportWidth;
        private float m_viewprotHeight;
        private int m_triangles_buffer_offset;
        /// <summary>
        /// Added to every layer depth; FlushTexts raises it by 10000 and Begin resets it to 0.
        /// </summary>
        private int layerBaseValue;
        private bool m_enableClip;
        private Rect m_clipRect;
        /// <summary>
        /// The current clip rectangle converted to screen pixels by Clip.
        /// </summary>
        private Rect m_screenClipRect;
        private Rect m_screenBounds;
        private Rect m_logicBounds;
        /// <summary>
        /// Logical area widened on both sides and by one unit top and bottom, filled by FillScreen
        /// so the fill covers the whole camera view.
        /// </summary>
        private Rect m_fillLogicBounds;
        /// <summary>
        /// Identity after Init and multiplied into the projection in Begin.
        /// </summary>
        private Matrix4x4 m_transformMatrix;
        public Matrix4x4 TransformMatrix {
            get {
                return m_transformMatrix;
            }
            private set {
                m_transformMatrix = value;
            }
        }

        /// <summary>
        /// The font shader has to be set before Init runs, because Init builds the font material
        /// from it.
        /// </summary>
        public FGraphics(Shader fontshader) {
            this.FontShader = fontshader;
            this.Init();
        }
        
        public FGraphics(GameWindow window) {
        }

        
        /// <summary>
        /// Creates the step lists, the pools (50 flush steps, 500 steps, 50 meshes), the solid
        /// vertex-colour material and the font material, and resets mode, stroke and scale.
        /// </summary>
        private void Init() {
            m_steps = new List<FGraphicsStep>();
            m_flushSteps = new List<TextureFlushStep>();
            m_flushPool = new ObjectPool<TextureFlushStep>(50);
            m_stepPool = new ObjectPool<FGraphicsStep>(500);
            m_meshPool = new ObjectPool<Mesh>(50);
            m_clipStack = new Stack<Rect>();
            m_transformMatrix = Matrix4x4.identity;
            // Shader.Find returns null if no shader with this name is included in the build, and
            // the Material constructor below needs it.
            Shader = Shader.Find("SolidVertexColor");
            Mesh = new Mesh();
            // DontSave keeps Unity from saving or unloading this runtime mesh along with the
            // scene.
            Mesh.hideFlags = HideFlags.DontSave;
            Material = new Material(Shader);
            fontMaterial = new Material(FontShader);
            Mode = DrawMode.Normal;
            FontStroke = Color.white;
            this.Scale = 1.0f;
        }

        public void Clear(Color color) {
            UnityEngine.GL.Clear(false, false, color);
        }

        /// <summary>
        /// Queues one rectangle over the widened logical area; with no second colour the fill is
        /// solid, otherwise color2 becomes the bottom edge of a vertical gradient.
        /// </summary>
        public void FillScreen(Color? color = null, Color? color2 = null) {
            Color ctmp = color ?? MASK_COLOR;

            Primitives2D.FillRectangle(this, m_fillLogicBounds, ctmp, color2 ?? ctmp);
        }


        /// <summary>
        /// Recomputes DPI, DPI_FIXED, the camera position and the logical height without touching
        /// the bounds, then drops the cache so the next Begin rebuilds the bounds and the
        /// projection. Camera.main must exist.
        /// </summary>
        public static void UpdateDpi() {
            DPI = ((float)Screen.width) / ((float)Screen.height);
            DPI_FIXED = 1f;
            // For example, a 9:16 portrait screen gives DPI 0.5625, just above MAX_DPI, so
            // DPI_FIXED stays 1; a 1:2 screen gives 0.5, so DPI_FIXED = 1 - 0.13 - (0.5 - 0.74) =
            // 1.11.
            if (DPI < MIN_DPI && DPI > MAX_DPI) {

            } else {
                DPI_FIXED = 1f - (1f - MIN_DPI) / 2 - (DPI - MIN_DPI);
            }
            Camera.main.transform.position = new Vector3(DPI_FIXED, -1f, -1f);
            // 1280 * (LOGIC_WIDTH / 1280) is just LOGIC_WIDTH, so the logical height is
            // LOGIC_WIDTH / DPI / DPI_FIXED; at 9:16 with DPI_FIXED 1 it is LOGIC_WIDTH * 1.777.
            Game.LOGIC_HEIGHT = 1280 * (Game.LOGIC_WIDTH / 1280f) / (((float)Screen.width) / ((float)Screen.height)) / DPI_FIXED;

            // Forces Begin to rebuild the bounds, the fill area, GuiScaleFactor and the
            // projection.
            m_cachedTransformMatrix = null;
        }


        /// <summary>
        /// Starts a frame: marks drawing as allowed, resets the layer base, restarts the three
        /// pools and drops last frame's flush steps, then rebuilds screen-dependent state only when
        /// the cache is null or the screen size changed.
        /// </summary>
        public void Begin() {

            // Reasserts the camera position every frame when the auto fix is on, even when nothing
            // else is rebuilt.
            if (AutoFixDPIOffsetX) {
                Camera.main.transform.position = new Vector3(DPI_FIXED, -1f, -1f);
            }
            m_hasBegun = true;

            layerBaseValue = 0;
            // The pools are restarted before any step is built in this frame; steps, flush steps
            // and meshes all come from them.
            m_stepPool.Restart();
            m_flushPool.Restart();
            m_meshPool.Restart();
            m_flushSteps.Clear();
            
            this.InternalBegin();
            
            // Screen.width and Screen.height are compared with the stored floats to detect a
            // resize; the DPI steps below repeat UpdateDpi and then add the bounds.
            if (m_cachedTransformMatrix == null || Screen.width != m_viewportWidth || Screen.height != m_viewprotHeight) {
                m_viewportWidth = Screen.width;
                m_viewprotHeight = Screen.height;

                DPI = m_viewportWidth / m_viewprotHeight;
                DPI_FIXED = 1f;
                if (DPI < MIN_DPI && DPI > MAX_DPI) {

                } else {
                    DPI_FIXED = 1f - (1f - MIN_DPI) / 2 - (DPI - MIN_DPI);
                }
                Camera.main.transform.position = new Vector3(DPI_FIXED, -1f, -1f);
                Game.LOGIC_HEIGHT = 1280 * (Game.LOGIC_WIDTH / 1280f) / (m_viewportWidth / m_viewprotHeight) / DPI_FIXED;

                m_logicBounds = new Rect(0, 0, Game.LOGIC_WIDTH, Game.LOGIC_HEIGHT);

                // Horizontal bleed for FillScreen; with DPI_FIXED 1 and a logical width of 720 it
                // is 180, giving a fill rectangle from x -180 with width 1080.
                float fillFix = DPI_FIXED * Game.LOGIC_WIDTH / 4;
                m_fillLogicBounds = new Rect(-fillFix, -1, Game.LOGIC_WIDTH + fillFix * 2, Game.LOGIC_HEIGHT + 2);

                m_screenBounds = new Rect(0, 0, m_viewportWidth, m_viewprotHeight);


                // Screen pixels per logical unit; it cancels the pixel width in the projection
                // below.
                GuiScaleFactor = (m_viewportWidth / Game.LOGIC_WIDTH);

                // Corners are multiplied as Vector3, so w is 0: the translation column is zero,
                // the ones in the bottom row only reach the dropped w, and only the two diagonal
                // scales move x and y. Logical x from 0 to LOGIC_WIDTH maps to about
                // 0..2*DPI_FIXED and logical y from 0 to LOGIC_HEIGHT to about 0..-2, centred on
                // the camera at (DPI_FIXED, -1). Odd pixel sizes are rounded down to even first.
                m_cachedTransformMatrix = new Matrix4x4() {
                    [0] = 2 * (m_viewportWidth > 0 ? DPI_FIXED / (m_viewportWidth - m_viewportWidth % 2) : 0) * GuiScaleFactor,
                    [5] = 2 * (m_viewprotHeight > 0 ? -DPI_FIXED / (m_viewprotHeight - m_viewprotHeight % 2) : 0) * GuiScaleFactor,
                    [10] = 1,
                    [15] = 1,
                    [3] = 1,
                    [7] = 1,
                    [11] = 1,
                };

                // Stored in the static field that InternalFlush reads for every vertex.
                m_modelViewProjectionMatrix = m_cachedTransformMatrix.Value * this.m_transformMatrix;
            }
        }

        private void InternalBegin() {

        }

        
        /// <summary>
        /// Draws the image untinted at its natural size and offset.
        /// </summary>
        public void Draw(FImage image, float x,
            float y, int layerDepth) {
            this.Draw(image, x, y, Color.white, layerDepth);
        }

        /// <summary>
        /// Draws with a tint, no rotation and unit scale; color2 sets the bottom-edge colour.
        /// </summary>
        public void Draw(FImage image, float x,
            float y, Color color, int layerDepth, Color? color2 = null) {
            this.Draw(image, x, y, color, Vector2.zero, 0, Vector2.one,
                layerDepth, null, color2);
        }

        private FImage m_lastDrawImage;

        /// <summary>
        /// Resolves an atlas image to its first sheet's texture, applies Scale about
        /// ScaleReference, the sheet's draw scale and offset, then forwards to the texture-level
        /// Draw. A null image throws, and the clip rectangle is restored after the call.
        /// </summary>
        public void Draw(FImage image, float x = 0, float y = 0,
             Color? color = null, Vector2? origin = null,
            double rotation = 0, Vector2? scale = null,
            int layerDepth = 0, Rect? sourceRectangle = null, Color? color2 = null, bool convertUV = true, bool fixedLocation = true) {

            if (image == null) {
                throw new NotSupportedException("image null");
            }
            this.m_lastDrawImage = image;
            // Only the first sheet is drawn; its Bounds is the image's pixel rectangle inside the
            // atlas texture.
            FImageSheet sheet = image.Sheets[0];
            FTexture texture = FContent.LoadTexture(sheet.TextureInculde);
            // ETC_RGB4 carries no alpha channel, so a separate alpha texture is loaded for it;
            // other formats pass null.
            FTexture alphtexture = texture.Texture.format == TextureFormat.ETC_RGB4 ? FContent.LoadTexture(texture.AlphaTexture) : null;
            // The clip rectangle may be scaled below for this draw only and is put back at the
            // end.
            Rect clipBackup = m_clipRect;

            // Scales the position about the reference point: with reference x 100, x 150 and Scale
            // 2, x becomes 200. The clip rectangle is scaled the same way so the clip stays on the
            // scaled content.
            if (Scale != 1.0f) {
                if (ScaleReference != null) {
                    if (ScaleReference.Value.width > 0 && ScaleReference.Value.height > 0) {
                        x = ScaleReference.Value.x + (x - ScaleReference.Value.x) * Scale;
                        y = ScaleReference.Value.y + (y - ScaleReference.Value.y) * Scale;
                        if (EnableClip) {
                            m_clipRect = new Rect(ScaleReference.Value.x + (m_clipRect.xMin - ScaleReference.Value.x) * Scale, ScaleReference.Value.y + (m_clipRect.yMin - ScaleReference.Value.y) * Scale, m_clipRect.width * Scale, m_clipRect.height * Scale);
                        }
                    }
                }

            }
            // The caller's scale, Scale and the sheet's DrawScale multiply: scale (1, 1), Scale 2
            // and DrawScale (0.5, 0.5) give (1, 1).
            scale = (scale ?? Vector2.one) * this.Scale;
            scale = new Vector2(scale.Value.x * sheet.DrawScale.x, scale.Value.y * sheet.DrawScale.y);

            // The sheet offset is taken out of the pivot, because the offset is added to the
            // position below; at a total scale of 1 the pivot stays at x + origin.x whatever the
            // offset.
            if (rotation % 360 != 0) {
                origin = origin ?? Vector2.zero;
                origin = new Vector2(-sheet.X + origin.Value.x, -sheet.Y + origin.Value.y);
            }

            // With convertUV the source rectangle is relative to the sheet: it is shifted by the
            // sheet's bounds origin, and its size is capped at the bounds size.
            if (sourceRectangle != null && convertUV) {
                Rect newRect = new Rect(sheet.Bounds.x + sourceRectangle.Value.x, sheet.Bounds.y + sourceRectangle.Value.y, sourceRectangle.Value.width < sheet.Bounds.width ? sourceRectangle.Value.width : sheet.Bounds.width, sheet.Bounds.height > sourceRectangle.Value.height ? sourceRectangle.Value.height : sheet.Bounds.height);
                this.Draw(texture, alphtexture, x + sheet.X * scale.Value.x, y + sheet.Y * scale.Value.y, color, origin, rotation, scale, layerDepth, newRect, color2);
            } else {
                // Otherwise the whole sheet is drawn, or the caller's rectangle is used as
                // absolute texture pixels when convertUV is false; fixedLocation false skips the
                // sheet offset.
                this.Draw(texture, alphtexture, x + (!fixedLocation ? 0 : sheet.X * scale.Value.x), y + (!fixedLocation ? 0 : sheet.Y * scale.Value.y), color, origin, rotation, scale, layerDepth, convertUV ? sheet.Bounds : (((sourceRectangle != null) ? sourceRectangle.Value : sheet.Bounds)), color2);
            }
            m_clipRect = clipBackup;
        }

        /// <summary>
        /// Three-slice in x: the middle band of the sheet is stretched to drawLength starting at x,
        /// with a left cap before x and a right cap after x + drawLength. The texture-level Draw is
        /// called directly, so Scale and ScaleReference do not apply and the sheet offset is
        /// unscaled.
        /// </summary>
        public void ScaleXDraw(FImage image, float x,
            float y, float startspace, float endspace, float drawLength, int layerDepth = 0) {
            
            FImageSheet sheet = image.Sheets[0];
            FTexture texture = FContent.LoadTexture(sheet.TextureInculde);
            FTexture alphtexture = texture.Texture.format == TextureFormat.ETC_RGB4 ? FContent.LoadTexture(texture.AlphaTexture) : null;

            float sx = x - startspace;
            float ex = x;
            float ex1 = x + drawLength;

            // The stretch is drawLength over the middle band width: bounds width 100 with 10-pixel
            // caps and drawLength 160 gives a factor of 2.
            this.Draw(texture,alphtexture, ex + sheet.X, y + sheet.Y, Color.white, Vector2.zero, 0, new Vector2(drawLength / (sheet.Bounds.width - startspace - endspace), sheet.DrawScale.y), layerDepth, new Rect(sheet.Bounds.xMin + startspace, sheet.Bounds.yMin, sheet.Bounds.width - startspace - endspace, sheet.Bounds.height));

            // Both caps are drawn only when startspace is positive, each at the sheet's own draw
            // scale.
            if (startspace > 0) {
                this.Draw(texture, alphtexture, sx + sheet.X, y + sheet.Y, Color.white, Vector2.zero, 0, sheet.DrawScale, layerDepth, new Rect(sheet.Bounds.xMin, sheet.Bounds.yMin, startspace, sheet.Bounds.height));

                this.Draw(texture, alphtexture, ex1 + sheet.X, y + sheet.Y, Color.white, Vector2.zero, 0, sheet.DrawScale, layerDepth, new Rect(sheet.Bounds.xMin + sheet.Bounds.width - endspace, sheet.Bounds.yMin, endspace, sheet.Bounds.height));
            }
        }

        /// <summary>
        /// Three-slice in y through the FImage Draw, with convertUV and fixedLocation off, so the
        /// source rectangles are absolute texture pixels and the sheet offset is ignored; cap sizes
        /// are in drawn units and are divided by DrawScale.y to get source pixels.
        /// </summary>
        public void ScaleYDraw(FImage image, float x,
            float y, int startspace, int endspace,int heigth,int layerDepth = 0, Vector2? scale = null) {
            scale = scale ?? Vector2.one;
            
            FImageSheet sheet = image.Sheets[0];
            FTexture texture = FContent.LoadTexture(sheet.TextureInculde);
            FTexture alphtexture = texture.Texture.format == TextureFormat.ETC_RGB4 ? FContent.LoadTexture(texture.AlphaTexture) : null;

            // The middle band starts one unit above the end of the top cap and ends where the
            // bottom cap starts.
            float sy = y + startspace * scale.Value.y - 1;
            float ey = y + heigth - endspace * scale.Value.y;

            // Skipped when the caps leave no room. With DrawScale and scale of 1, bounds height
            // 60, caps of 10 and height 200: the band runs from y+9, its scale is (200 - 20 + 2) /
            // 40 = 4.55, and 40 source pixels become 182 units ending at y+191, overlapping each
            // cap by one unit.
            if (ey > sy) {
                Vector2 usescale = new Vector2(scale.Value.x, ((float)(heigth * scale.Value.y - startspace - endspace) + 2f) / (sheet.Bounds.height * scale.Value.y - startspace / sheet.DrawScale.y - endspace / sheet.DrawScale.y) / sheet.DrawScale.y);
                this.Draw(image, x, sy, Color.white, Vector2.zero, 0, usescale, layerDepth, new Rect(sheet.Bounds.xMin,
                    sheet.Bounds.yMin + startspace / sheet.DrawScale.y, sheet.Bounds.width,
                    (sheet.Bounds.height - endspace / sheet.DrawScale.y - startspace / sheet.DrawScale.y)), null, false, false);
            }
            // Both caps depend on startspace being positive; the bottom cap is placed at ey.
            if (startspace > 0) {
                this.Draw(image, x, y, Color.white, Vector2.zero, 0, scale.Value, layerDepth, new Rect(sheet.Bounds.xMin, sheet.Bounds.yMin, sheet.Bounds.width, startspace / sheet.DrawScale.y), null, false, false);

                this.Draw(image, x, ey, Color.white, Vector2.zero, 0, scale.Value, layerDepth, new Rect(sheet.Bounds.xMin, sheet.Bounds.yMin + sheet.Bounds.height - endspace / sheet.DrawScale.y, sheet.Bounds.width, endspace / sheet.DrawScale.y), null, false, false);
            }
        }

        //0 1 2
        //3 4 5
        //6 7 8
        public void GridDraw(FImage image, float x,
            float y, float left, float top, float right, float bottom, float width, float height, int layerDepth = 0) {
            // Nine-slice: corners keep the sheet's draw scale, top and bottom edges stretch in x,
            // left and right edges stretch in y, and the centre stretches in both to fill width by
            // height. Every piece goes through the texture-level Draw, so Scale and the sheet
            // offset do not apply.
            FImageSheet sheet = image.Sheets[0];
            FTexture texture = FContent.LoadTexture(sheet.TextureInculde);
            FTexture alphtexture = texture.Texture.format == TextureFormat.ETC_RGB4 ? FContent.LoadTexture(texture.AlphaTexture) : null;

            float px = sheet.Bounds.xMin, py = sheet.Bounds.yMin;
            // Target size of the stretchable middle; dividing it by the sheet's middle size gives
            // the stretch factor, so a 30 by 30 sheet with 10-pixel borders drawn at 100 by 50
            // stretches the centre by 8 in x and 3 in y.
            float scalex = (width - left - right), scaley = (height - top - bottom);

            Vector2 scale1 = new Vector2(scalex / (sheet.Bounds.width - left - right), scaley / (sheet.Bounds.height - top - bottom));

            Vector2 scale3 = new Vector2(sheet.DrawScale.x, scaley / (sheet.Bounds.height - top - bottom));
            Vector2 scale5 = new Vector2(scalex / (sheet.Bounds.width - left - right), sheet.DrawScale.y);


            Vector2 scale7 = new Vector2(sheet.DrawScale.x, scaley / (sheet.Bounds.height - top - bottom));
            Vector2 scale1a1 = new Vector2(scalex / (sheet.Bounds.width - left - right), sheet.DrawScale.y);
            
            // Source pieces go clockwise from the top-left corner (start, r1 to r7) and end with
            // the centre, r8, all inside the sheet bounds in texture pixels.
            Rect start = new Rect(px, py, left, top);
            Rect r1 = new Rect(px + left, py, sheet.Bounds.width - left - right, top);
            Rect r2 = new Rect(px + sheet.Bounds.width - right, py, right, top);
            Rect r3 = new Rect(px + sheet.Bounds.width - right, py + top, right, sheet.Bounds.height - top - bottom);
            Rect r4 = new Rect(px + sheet.Bounds.width - right, py + sheet.Bounds.height - bottom, right, bottom);
            Rect r5 = new Rect(px + left, py + sheet.Bounds.height - bottom, sheet.Bounds.width - left - right, bottom);
            Rect r6 = new Rect(px, py + sheet.Bounds.height - bottom, left, bottom);
            Rect r7 = new Rect(px, py + top, left, sheet.Bounds.height - top - bottom);
            Rect r8 = new Rect(px + left, py + top, sheet.Bounds.width - left - right, sheet.Bounds.height - top - bottom);

            
            // Target offset of each piece from (x, y), in the same order as the source rectangles.
            Vector2 f0 = Vector2.zero;
            Vector2 f1 = new Vector2(left, 0);
            Vector2 f2 = new Vector2(width - right, 0);
            Vector2 f3 = new Vector2(width - right, top);
            Vector2 f4 = new Vector2(width - right, height - bottom);
            Vector2 f5 = new Vector2(left, height - bottom);
            Vector2 f6 = new Vector2(0, height - bottom);
            Vector2 f7 = new Vector2(0, top);
            Vector2 f8 = new Vector2(left, top);
            
            
            
            // Each piece uses the stretch that matches its role; all nine share one texture and
            // layer, so they stay in one batch unless other draws sort between them.
            this.Draw(texture,  alphtexture, x + f0.x, y + f0.y, Color.white, Vector2.zero, 0, sheet.DrawScale, layerDepth, start);
            this.Draw(texture, alphtexture, x + f1.x, y + f1.y, Color.white, Vector2.zero, 0, scale5, layerDepth, r1);
            this.Draw(texture, alphtexture, x + f2.x, y + f2.y, Color.white, Vector2.zero, 0, sheet.DrawScale, layerDepth, r2);
            this.Draw(texture, alphtexture, x + f3.x, y + f3.y, Color.white, Vector2.zero, 0, scale3, layerDepth, r3);
            this.Draw(texture, alphtexture, x + f4.x, y + f4.y, Color.white, Vector2.zero, 0, sheet.DrawScale, layerDepth, r4);
            this.Draw(texture, alphtexture, x + f5.x, y + f5.y, Color.white, Vector2.zero, 0, scale5, layerDepth, r5);
            this.Draw(texture, alphtexture, x + f6.x, y + f6.y, Color.white, Vector2.zero, 0, sheet.DrawScale, layerDepth, r6);
            this.Draw(texture, alphtexture, x + f7.x, y + f7.y, Color.white, Vector2.zero, 0, scale7, layerDepth, r7);
            this.Draw(texture, alphtexture, x + f8.x, y + f8.y, Color.white, Vector2.zero, 0, scale1, layerDepth, r8);
        }

        /// <summary>
        /// The core of every draw: validates, applies the layer base, draw offsets, defaults and
        /// opacity, builds an axis-aligned quad, rotates it or clips it, and queues it unless it
        /// ends up empty.
        /// </summary>
        public void Draw(FTexture texture, FTexture alphaTexture, float x = 0, float y = 0, Color? color = null, Vector2? origin = null,
            double rotation = 0, Vector2? scale = null,
            int layerDepth = 0, Rect? sourceRectangle = null, Color? color2 = null) {

            // Drawing is only allowed between Begin and End; the texture must also have finished
            // loading.
            if (!m_hasBegun) {
                throw new NotSupportedException(string.Format("not vaild draw call: m_hasBegun {0}",this.m_lastDrawImage.Inculde));
            }

            if (!(texture != null && texture.IsDone)) {
                throw new NotSupportedException(string.Format("not vaild draw call: texture {0}", this.m_lastDrawImage.Inculde));
            }
            // A zero scale on either axis drops the draw silently.
            if (scale != null && (scale.Value.x == 0 || scale.Value.y == 0)) {
                return;
            }
            // FlushTexts raises the base so later draws sort after earlier ones in the same batch.
            layerDepth += layerBaseValue;

            // The static offsets move every texture-level draw and are applied before clipping, so
            // the clip tests the shifted position.
            x += DrawOffsetX;
            y += DrawOffsetY;

            color = color ?? Color.white;
            color2 = color2 ?? color;
            origin = origin ?? Vector2.zero;
            scale = scale ?? Vector2.one;
            // Without a source rectangle the whole texture is used, so the check below always
            // finds a value.
            sourceRectangle = sourceRectangle ?? new Rect(0, 0, texture.Width, texture.Height);


            // Opacity only scales alpha; with Opacity 0.5 a tint alpha of 0.8 becomes 0.4.
            if (Opacity != 1) {
                color = new Color(color.Value.r, color.Value.g, color.Value.b, color.Value.a * Opacity);
                color2 = new Color(color2.Value.r, color2.Value.g, color2.Value.b, color2.Value.a * Opacity);
                
            }

            // The quad size is the source size times scale: a 50-pixel source at scale 2 spans 100
            // units.
            Vector2 endPoint = new Vector2(
                x + sourceRectangle.Value.width * scale.Value.x,
                y + sourceRectangle.Value.height * scale.Value.y);

            // Each step gets a new corner array, so steps taken back from the pool keep no old
            // corners.
            FGraphicsStep step = m_stepPool.GetOne();

            step.Conrners = new Vector3[4];

            step.Conrners[0] = new Vector3(x, y, 0);

            step.Conrners[1] = new Vector3(endPoint.x, y, 0);

            step.Conrners[2] = new Vector3(endPoint.x, endPoint.y, 0);

            step.Conrners[3] = new Vector3(x, endPoint.y, 0);

            step.Tint = color.Value;
            step.Tint2 = color2.Value;
            step.Texture = texture;
            step.AlphaTexture = alphaTexture;
            step.LayerDepth = layerDepth;
            // U runs from x / width to (x + width) / width of the texture: a 32-pixel source at x
            // 64 in a 256-wide texture gives 0.25 to 0.375. V is stored the same way, with
            // TopLeftUV holding the larger value, and InternalFlush pairs them back with the
            // corners.
            if (sourceRectangle.HasValue) {

                float sourceRecX = sourceRectangle.Value.x;
                float sourceRecY = sourceRectangle.Value.y;

                step.BottomRightUV = new Vector2((float)((sourceRecX + sourceRectangle.Value.width) * texture.OneOverWidth),
                    (float)(sourceRecY * texture.OneOverHeight));

                step.TopLeftUV = new Vector2((float)(sourceRecX * texture.OneOverWidth),
                    (float)((sourceRecY + sourceRectangle.Value.height) * texture.OneOverHeight));
            } else {
                //we should not reach here
                step.TopLeftUV = Vector2.zero;
                step.BottomRightUV = Vector2.one;
            }

            // Angles that are whole multiples of 360 count as no rotation; rotated quads skip
            // clipping and the empty-quad check.
            bool isTransformHappend = (rotation % 360 != 0);
            if (isTransformHappend) {

                // Degrees are converted to radians; 90 becomes about 1.571.
                rotation = (rotation / 360) * System.Math.PI * 2;
                // The cached rotation is reused when the angle matches the last one; this writes
                // into the same static cache Begin uses for the projection.
                if (m_lastRotation != rotation || m_cachedTransformMatrix == null) {
                    Matrix4x4 ret = Matrix4x4.identity;

                    ret[0] = (float)System.Math.Cos(rotation);
                    ret[1] = (float)System.Math.Sin(rotation);
                    ret[4] = -ret[1];
                    ret[5] = ret[0];

                    m_cachedTransformMatrix = ret;

                    m_lastRotation = rotation;
                }
                // Each corner is rotated about (x + origin.x, y + origin.y); entries 12 and 13 are
                // zero in a matrix built here, so no translation is added.
                Matrix4x4? matrix = m_cachedTransformMatrix;
                float tx = x + origin.Value.x;
                float ty = y + origin.Value.y;
                for (int i = 0; i < 4; i++) {
                    Vector2 mp = new Vector2(step.Conrners[i].x - tx, step.Conrners[i].y - ty);

                    Vector2 rp = new Vector2(mp.x * matrix.Value[0] + mp.y * matrix.Value[4] + matrix.Value[12], mp.x * matrix.Value[1] + mp.y * matrix.Value[5] + matrix.Value[13]);
                    step.Conrners[i].x = rp.x + tx;
                    step.Conrners[i].y = rp.y + ty;
                }
            }


            //after calc
            float stepTopLeftPointX = step.Conrners[0].x;
            float stepBottomRightPointX = step.Conrners[2].x;
            float stepTopLeftPointY = step.Conrners[0].y;
            float stepBottomRightPointY = step.Conrners[2].y;

            //change sorceRectangle
            if (!isTransformHappend && m_enableClip) {

                // Without rotation and with clipping on, each edge's overflow past the clip
                // rectangle is measured in logical units; only the edges that stick out are
                // trimmed.
                bool clipFlag = false;
                float cx = 0;
                float cy = 0;
                float cxmax = 0;
                float cymax = 0;

                if (stepTopLeftPointX < m_clipRect.xMin) {
                    float cv = (m_clipRect.xMin - stepTopLeftPointX);
                    cx = cv;
                    clipFlag = true;
                }
                if (stepTopLeftPointY < m_clipRect.yMin) {
                    float cv = (m_clipRect.yMin - stepTopLeftPointY);
                    cy = cv;
                    clipFlag = true;
                }
                if (stepBottomRightPointX > m_clipRect.xMax) {
                    float cv = (stepBottomRightPointX - m_clipRect.xMax);
                    cxmax = cv;
                    clipFlag = true;
                }
                if (stepBottomRightPointY > m_clipRect.yMax) {
                    float cv = (stepBottomRightPointY - m_clipRect.yMax);
                    cymax = cv;
                    clipFlag = true;
                }
                if (clipFlag) {
                    x += cx;
                    y += cy;

                    if (sourceRectangle == null) {
                        sourceRectangle = new Rect(0, 0, texture.Width, texture.Height);
                    }
                    // Overflow is turned into source pixels by dividing by scale. With x 90, scale
                    // 2, a 50-pixel source and a clip from 100 to 150: 10 and 40 units overflow, x
                    // becomes 100, the source loses 5 and 20 pixels to width 25, and the quad ends
                    // at 150.
                    float cscalex = cx / scale.Value.x;
                    float cscaley = cy / scale.Value.y;
                    float cscalexmax = cxmax / scale.Value.x;
                    float cscaleymax = cymax / scale.Value.y;

                    sourceRectangle = new Rect(sourceRectangle.Value.xMin + cscalex, sourceRectangle.Value.yMin + cscaley, sourceRectangle.Value.width - cscalexmax - cscalex, sourceRectangle.Value.height - cscaleymax - cscaley);
                    endPoint = new Vector2(
                    x + sourceRectangle.Value.width * scale.Value.x,
                    y + sourceRectangle.Value.height * scale.Value.y);

                    // With PageFold the corners are offset again by the left and top overflow, the
                    // right edge is pulled in by the right overflow and the bottom edge pushed
                    // down by the bottom overflow; otherwise the quad is exactly the clipped
                    // rectangle.
                    if (PageFold) {
                        step.Conrners[0] = new Vector3(x + cx, y + cy, 0);

                        step.Conrners[1] = new Vector3(endPoint.x - cxmax, y + cy, 0);

                        step.Conrners[2] = new Vector3(endPoint.x - cxmax, endPoint.y + cymax, 0);

                        step.Conrners[3] = new Vector3(x + cx, endPoint.y + cymax, 0);
                    } else {
                        step.Conrners[0] = new Vector3(x, y, 0);

                        step.Conrners[1] = new Vector3(endPoint.x, y, 0);

                        step.Conrners[2] = new Vector3(endPoint.x, endPoint.y, 0);

                        step.Conrners[3] = new Vector3(x, endPoint.y, 0);
                    }


                    float scsourceRecX = sourceRectangle.Value.x;
                    float scsourceRecY = sourceRectangle.Value.y;

                    // UVs are rebuilt from the shrunken source rectangle so the texture is cut,
                    // not squeezed.
                    step.BottomRightUV = new Vector2((float)((scsourceRecX + sourceRectangle.Value.width) * texture.OneOverWidth),
                        (float)(scsourceRecY * texture.OneOverHeight));

                    step.TopLeftUV = new Vector2((float)(scsourceRecX * texture.OneOverWidth),
                        (float)((scsourceRecY + sourceRectangle.Value.height) * texture.OneOverHeight));

                    stepTopLeftPointX = step.Conrners[0].x;
                     stepBottomRightPointX = step.Conrners[2].x;
                     stepTopLeftPointY = step.Conrners[0].y;
                     stepBottomRightPointY = step.Conrners[2].y;
                }

            }
            // A quad clipped to zero or negative width or height is dropped; its pooled step is
            // simply not queued.
            if (!isTransformHappend) {
                if (
                    stepTopLeftPointX >= stepBottomRightPointX ||
                    stepTopLeftPointY >= stepBottomRightPointY) {
                    return;
                }
            }


            // Queued in call order; sorting happens only in InternalEnd.
            this.m_steps.Add(step);
        }

        /// <summary>
        /// Centres the measured text on (x, y) in both axes, using the same scale for measuring and
        /// drawing.
        /// </summary>
        public void CenterText(string text, float x = 0, float y = 0,
            Color? color = null, Vector2? origin = null,
            double rotation = 0, Vector2? scale = null,
            int layerDepth = 110, Color? color2 = null) {

            if (string.IsNullOrEmpty(text)) {
                return;
            }
            
            Vector2 size = MeasureString(text, scale);

            this.Text(text, x - size.x / 2, y - size.y / 2, color, origin, rotation, scale, layerDepth, color2);
        }

        /// <summary>
        /// Draws with the text's top-left corner at (x, y).
        /// </summary>
        public void LeftText(string text, float x = 0, float y = 0,
            Color? color = null, Vector2? origin = null,
            double rotation = 0, Vector2? scale = null,
            int layerDepth = 110, Color? color2 = null) {

            if (string.IsNullOrEmpty(text)) {
                return;
            }
            
            Vector2 size = MeasureString(text);

            this.Text(text, x, y, color, origin, rotation, scale, layerDepth, color2);
        }

        /// <summary>
        /// Places the text so its measured width ends at x; the measurement includes the 2-unit gap
        /// after the last glyph, so that glyph ends 2 units short of x.
        /// </summary>
        public void RightText(string text, float x = 0, float y = 0,
            Color? color = null, Vector2? origin = null,
            double rotation = 0, Vector2? scale = null,
            int layerDepth = 110, Color? color2 = null) {

            if (string.IsNullOrEmpty(text)) {
                return;
            }
            
            Vector2 size = MeasureString(text, scale);

            this.Text(text, x - size.x, y, color, origin, rotation, scale, layerDepth, color2);
        }

        public void YCenterText(string text, float x = 0, float y = 0,
            Color? color = null, Vector2? origin = null,
            double rotation = 0, Vector2? scale = null,
            int layerDepth = 110, Color? color2 = null) {

            if (string.IsNullOrEmpty(text)) {
                return;
            }

            Vector2 size = MeasureString(text);
        }

        /// <summary>
        /// Centres the text horizontally on x; y stays the top edge.
        /// </summary>
        public void HCenterText(string text, float x = 0, float y = 0,
            Color? color = null, Vector2? origin = null,
            double rotation = 0, Vector2? scale = null,
            int layerDepth = 110, Color? color2 = null) {

            if (string.IsNullOrEmpty(text)) {
                return;
            }

            Vector2 size = MeasureString(text, scale);

            this.Text(text, x - size.x / 2, y, color, origin, rotation, scale, layerDepth, color2);
        }
        /// <summary>
        /// Lays glyphs out left to right from x, each drawn through the FImage Draw at layer 110 by
        /// default, so Scale, Opacity and clipping apply to every glyph.
        /// </summary>
        public void Text(string text, float x = 0, float y = 0,
            Color? color = null, Vector2? origin = null,
            double rotation = 0, Vector2? scale = null,
            int layerDepth = 110, Color? color2 = null) {

            if (string.IsNullOrEmpty(text)) {
                return;
            }
            
            scale = scale ?? Vector2.one;


            float sx = x;
            int maxHeight = 0;
            for (int i = 0; i < text.Length; i++) {
                
                // Glyph images come from the content loader one character at a time.
                FGlyphImage sheet = FContent.LoadFontImage(text[i]);

                // Characters without a glyph still advance the pen by 10 units, as MeasureString
                // does.
                if (sheet == null) {
                    sx += 10;
                    continue;
                }

                

                // The stroke is four copies of the glyph moved 2 units left, up, right and down,
                // queued before the glyph at the same depth; the stable sort keeps the glyph on
                // top.
                if (this.FontStroke != Color.white) {
                    Draw(sheet, sx - 2, y , FontStroke, origin, rotation, scale, layerDepth, null, FontStroke);
                    Draw(sheet, sx, y - 2, FontStroke, origin, rotation, scale, layerDepth, null, FontStroke);
                    Draw(sheet, sx + 2, y, FontStroke, origin, rotation, scale, layerDepth, null, FontStroke);
                    Draw(sheet, sx, y + 2, FontStroke, origin, rotation, scale, layerDepth, null, FontStroke);
                }

                Draw(sheet, sx, y , color, origin, rotation, scale, layerDepth, null, color2);

                // The pen advances by the scaled glyph width plus a fixed 2-unit gap, matching
                // MeasureString so the aligned variants line up.
                sx += sheet.Width * scale.Value.x + 2f;
                if (maxHeight < sheet.Height) {
                    maxHeight = sheet.Height;
                }
            }
        }

        /// <summary>
        /// Right-aligns to x, like RightText.
        /// </summary>
        public void AnchorRightText(string text, float x = 0, float y = 0,
            Color? color = null, Vector2? origin = null,
            double rotation = 0, Vector2? scale = null,
            int layerDepth = 110, Color? color2 = null) {
            if (string.IsNullOrEmpty(text)) {
                return;
            }
            Vector2 size = MeasureString(text, scale);
            Text(text, x - size.x, y, color, origin, rotation, scale, layerDepth, color2);
        }

        /// <summary>
        /// Draws characters with images taken from the given map instead of the font; each image
        /// goes through the FImage Draw with no rotation.
        /// </summary>
        public void ImageText(string text, float x, float y, Dictionary<char, FImage> imgs, int layerDepth = 0, Color? color = null, Color? color2 = null, int space = 0, Vector2? scale = null) {
            if (string.IsNullOrEmpty(text)) {
                return;
            }
            scale = scale ?? Vector2.one;
            float sx = x;
            int maxHeight = 0;
            for (int i = 0; i < text.Length; i++) {
                char key = text[i];
                FImage sheet = null;
                // A character with no entry, or a null one, advances the pen by 10 units.
                if (!imgs.TryGetValue(key, out sheet) || sheet == null) {
                    sx += 10;
                    continue;
                }
                Draw(sheet, sx, y, color ?? Color.white, Vector2.zero, 0, scale, layerDepth, null, color2);

                // The gap after each image is the caller's space, with no fixed 2 units as in
                // Text; MeasureString does not match this layout.
                sx += sheet.Width * scale.Value.x + space;
                if (maxHeight < sheet.Height) {
                    maxHeight = sheet.Height;
                }
            }
        }

        /// <summary>
        /// Width follows Text's layout: glyphs of width 20 and 24 at scale 1 measure 20 + 2 + 24 +
        /// 2 = 48. Height is the tallest glyph times scale.y, and 0 when no glyph is found.
        /// </summary>
        public static Vector2 MeasureString(string text, Vector2? scale = null) {
            scale = scale ?? Vector2.one;

            float sx = 0;
            float _maxheight = 0;
            for (int i = 0; i < text.Length; i++) {
                FGlyphImage sheet = FContent.LoadFontImage(text[i]);
                if (sheet == null) {
                    sx += 10;
                    continue;
                }

                sx += sheet.Width * scale.Value.x + 2f;

                float maxheight = sheet.Height * scale.Value.y;
                if (_maxheight < maxheight) {
                    _maxheight = maxheight;
                }
            }
            return new Vector2(sx, _maxheight);
        }

        /// <summary>
        /// Sets a clip rectangle in logical units; when one is already active, it is saved and the
        /// new one is narrowed to lie inside it.
        /// </summary>
        public void Clip(int x, int y, int width, int height) {
            // A rectangle starting beyond the logical area is ignored and nothing is pushed, so an
            // EndClip called for it acts on the enclosing clip.
            if (x > Game.LOGIC_WIDTH || y > Game.LOGIC_HEIGHT) {
                return;
            }

            // A negative start is cut to 0 and the size shrinks by the same amount: x -20 with
            // width 100 becomes x 0 with width 80.
            if (x < 0) {
                width += x;
                x = 0;
            }


            if (y < 0) {
                height += y;
                y = 0;
            }


            // Nested clip: with (0, 0, 100, 100) active, Clip(50, 50, 100, 100) saves the outer
            // rectangle and becomes (50, 50, 50, 50); the edges are truncated to whole units.
            if (m_enableClip) {
                m_clipStack.Push(m_clipRect);
                if (x < m_clipRect.x) {
                    x = (int)m_clipRect.x;
                }
                if (y < m_clipRect.y) {
                    y = (int)m_clipRect.y;
                }
                if (x + width > m_clipRect.xMax) {
                    width = (int)(m_clipRect.xMax - x);
                }
                if (y + height > m_clipRect.yMax) {
                    height = (int)(m_clipRect.yMax - y);
                }


                // The first clip is not pushed, which is why EndClip turns clipping off when the
                // stack is empty.
                m_clipRect = new Rect(x, y, width, height);
            } else {
                m_clipRect = new Rect(x, y, width, height);
                m_enableClip = true;
            }
            // The logical rectangle is converted to screen pixels, with startX as the horizontal
            // margin left by DPI_FIXED; at DPI_FIXED 1 the margin is 0 and logical x scales
            // straight to pixels.
            float startX = (1 - DPI_FIXED) * Screen.width / 2;
            int tx = (int)((x) / (Game.LOGIC_WIDTH) * Screen.width * DPI_FIXED + startX);
            int ty = (int)((y) / (Game.LOGIC_HEIGHT) * Screen.height);
            float twidth = (width) / (Game.LOGIC_WIDTH) * (Screen.width - startX * 2);
            float theight = (height) / (Game.LOGIC_HEIGHT) * Screen.height;
            m_screenClipRect = new Rect(tx, ty, twidth, theight);
        }

        /// <summary>
        /// Restores the enclosing clip rectangle, or turns clipping off after the outermost one.
        /// </summary>
        public void EndClip() {
            if (m_clipStack.Count > 0) {
                m_clipRect = m_clipStack.Pop();
            } else {
                m_enableClip = false;
            }
        }

        /// <summary>
        /// convert line distinct texture to vertex buffer
        /// </summary>
        /// <param name="offset">offset lookup steps start offset</param>
        /// <param name="count">step's length</param>
        private void InternalFlush(int offset, int count, List<FGraphicsStep> steps) {
            // no render happend
            if (count == 0) {
                return;
            }

            // Builds one mesh from count consecutive sorted steps starting at offset; the caller
            // guarantees that they all share the first step's texture.
            this.m_triangles_buffer_offset = 0;
            int vertexBufferOffset = 0;



            // Meshes come from the pool, so a mesh may still hold the previous frame's data until
            // it is cleared.
            Mesh mesh = m_meshPool.GetOne();

            mesh.Clear(); //避免被置空（被其它脚本复用）

            // Four vertices and six indices per quad: 10 steps need 40 vertices and 60 indices.
            Vector3[] vertices = new Vector3[count * 4];
            Color[] colors = new Color[count * 4];
            Vector2[] uvs = new Vector2[count * 4];
            int[] triangles = new int[count * 6];


            // The run's alpha texture is also taken from its first step; runs are split only on
            // the main texture.
            FTexture curTexture = steps[offset].Texture;
            FTexture curAlphaTexture = steps[offset].AlphaTexture;

            for (int j = 0; j < count; j++) {

                FGraphicsStep curStep = steps[offset + j];

                Color vc = curStep.Tint;
                Color vc2 = curStep.Tint2;
                // Vertices are projected on the CPU here, so the material's shader receives
                // positions already in camera space.
                vertices[vertexBufferOffset] = m_modelViewProjectionMatrix * curStep.Conrners[0];
                // The first two corners take Tint and the last two Tint2, which gives a vertical
                // gradient on an unrotated quad.
                colors[vertexBufferOffset] = vc;
                // Corner 0 gets the source's normalised (x, y) and corner 2 its (x + width, y +
                // height), undoing the swapped storage from Draw.
                uvs[vertexBufferOffset++] = new Vector2(curStep.TopLeftUV.x, curStep.BottomRightUV.y);

                vertices[vertexBufferOffset] = m_modelViewProjectionMatrix * curStep.Conrners[1];
                colors[vertexBufferOffset] = vc;
                uvs[vertexBufferOffset++] = new Vector2(curStep.BottomRightUV.x, curStep.BottomRightUV.y);


                vertices[vertexBufferOffset] = m_modelViewProjectionMatrix * curStep.Conrners[2];
                colors[vertexBufferOffset] = vc2;
                uvs[vertexBufferOffset++] = new Vector2(curStep.BottomRightUV.x, curStep.TopLeftUV.y);


                vertices[vertexBufferOffset] = m_modelViewProjectionMatrix * curStep.Conrners[3];
                colors[vertexBufferOffset] = vc2;
                uvs[vertexBufferOffset++] = new Vector2(curStep.TopLeftUV.x, curStep.TopLeftUV.y);

                // Two triangles per quad, (0, 2, 3) and (0, 1, 2), relative to the quad's first
                // vertex index 4 * j.
                triangles[m_triangles_buffer_offset++] = 4 * j;
                triangles[m_triangles_buffer_offset++] = 4 * (j) + 2;
                triangles[m_triangles_buffer_offset++] = 4 * (j) + 3;
                triangles[m_triangles_buffer_offset++] = 4 * (j);
                triangles[m_triangles_buffer_offset++] = 4 * (j) + 1;
                triangles[m_triangles_buffer_offset++] = 4 * (j) + 2;
            }

            mesh.vertices = vertices;
            mesh.colors = colors;
            mesh.uv = uvs;
            mesh.triangles = triangles;

            // The flush step records the texture, mesh and material; Flush later draws it.
            TextureFlushStep flushStep = m_flushPool.GetOne();

            flushStep.m_texture = curTexture.Texture;

            // Font textures use the font material and never an alpha texture; the others use the
            // solid vertex-colour material with the run's optional alpha texture.
            if (curTexture.IsFont) {
                flushStep.m_alphaTexture = null;
                flushStep.m_mesh = mesh;
                flushStep.m_material = fontMaterial;
            } else {
                flushStep.m_alphaTexture = curAlphaTexture == null ? null : curAlphaTexture.Texture;
                flushStep.m_mesh = mesh;
                flushStep.m_material = this.Material;
            }
            flushStep.isFont = curTexture.IsFont;
            m_flushSteps.Add(flushStep);
        }

        /// <summary>
        /// Later draws in the same batch sort after everything queued so far, as long as their own
        /// depths differ by less than 10000.
        /// </summary>
        public void FlushTexts() {
            this.layerBaseValue += 10000;
        }

        /// <summary>
        /// Batches the remaining steps and ends the frame; texture draws throw until the next
        /// Begin.
        /// </summary>
        public void End() {
            this.InternalEnd();
            m_hasBegun = false;
        }


        /// <summary>
        /// Batches the queued steps without ending the frame, so later draws form new flush steps
        /// after these.
        /// </summary>
        public void CallDraw() {
            this.InternalEnd();
        }

        /// <summary>
        /// Draws every batch recorded since Begin, in the order recorded; calling it again draws
        /// them again.
        /// </summary>
        public void Flush() {
            foreach (TextureFlushStep item in m_flushSteps) {
                item.Draw();
            }
        }
        /// <summary>
        /// Sorts the queued steps by depth and flushes each run of consecutive steps that share a
        /// texture.
        /// </summary>
        private void InternalEnd() {
            int prevOffsetIndex = 0;

            // LINQ OrderBy is stable, so steps at the same depth keep call order, which keeps
            // strokes under glyphs.
            List<FGraphicsStep> sortedSteps =
                m_steps.OrderBy((X) => { return X.LayerDepth; }).ToList();

            int total = sortedSteps.Count;
            for (int index = 0; index < total; index++) {
                FGraphicsStep lastOne = sortedSteps[index];
                // A run ends at the last step or where the next step's texture differs: textures
                // A, A, B, A after sorting give three meshes of 2, 1 and 1 quads.
                if (index == total - 1) {
                    InternalFlush(prevOffsetIndex, index - prevOffsetIndex + 1, sortedSteps);
                } else {
                    FGraphicsStep next = sortedSteps[index + 1];
                    if (lastOne.Texture != next.Texture) {
                        InternalFlush(prevOffsetIndex, index - prevOffsetIndex + 1, sortedSteps);
                        prevOffsetIndex = index + 1;
                        continue;
                    }
                }
            }
            // The queue is emptied, but flush steps stay until the next Begin.
            m_steps.Clear();

        }
        /// <summary>
        /// Maps a y given against a 1280-tall layout onto the current logical height: y 640 with
        /// LOGIC_HEIGHT 1600 becomes 800. x is unchanged.
        /// </summary>
        public static Vector2 GetRealLocation(Vector2 loc) {
            return new Vector2(loc.x, loc.y / 1280f * Game.LOGIC_HEIGHT);
        }
        /// <summary>
        /// Static offsets added to every texture-level draw in logical units, shared by all
        /// instances.
        /// </summary>
        public static int DrawOffsetX { get; set; }
        public static int DrawOffsetY { get; set; }

        private Material fontMaterial;

        /// <summary>
        /// Setting this directly turns clipping on or off without touching the clip stack or the
        /// rectangle.
        /// </summary>
        public bool EnableClip {
            get {
                return m_enableClip;
            }

            set {
                m_enableClip = value;
            }
        }
    }
}
