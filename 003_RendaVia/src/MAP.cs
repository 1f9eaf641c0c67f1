using Jalvirix;
namespace RendaVia {

    public class Map {

        Tex2D[] MapTex;
        public Map() {
            this.MapTex = new Tex2D[2];
            this.MapTex[0] = new Tex2D(1, "data/tex/map0.png", 2048, 2048, 0, 0, 2048, 2048);
            this.MapTex[0].SetTexUV(0, 0, 0, 2048, 2048);
            this.MapTex[1] = new Tex2D(1, "data/tex/map1.png", 2048, 2048, 0, 0, 2048, 2048);
            this.MapTex[1].SetTexUV(0, 0, 0, 2048, 2048);
        }
        /// <summary>
        /// Draws both layers at the same scroll offset, layer 0 first so layer 1 is painted over
        /// it; nothing is drawn in ENDING.
        /// </summary>
        public void Draw(MAINMODE m_mode) {
            if (m_mode != MAINMODE.ENDING) {
                MapTex[0].ChangePosition((float)GAMEDATA.MoveData.X, (float)GAMEDATA.MoveData.Y);
                MapTex[0].Draw();
                MapTex[1].ChangePosition((float)GAMEDATA.MoveData.X, (float)GAMEDATA.MoveData.Y);
                MapTex[1].Draw();
            }
        }
        /// <summary>
        /// Releases both textures; MapTex is only null if construction failed, so the check skips
        /// release then.
        /// </summary>
        public void End() {
            if (MapTex != null) {
                for (int i = 0; i < MapTex.Length; i++) {
                    MapTex[i].End();
                }
            }
        }
    }
}
