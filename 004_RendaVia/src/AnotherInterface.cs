/*
 * Draws the faction info backdrops from three textures that the constructor builds once and End
 * releases. Each call to Draw reads shared game state. It shows a banner while a faction other
 * than the player's is current. It then picks a backdrop layout from two things: whether
 * IsEnemyCardDraw is 0 or 1, and how many of the faction's two ability comment strings are not
 * "-1". The layouts draw SeiryokuInfoBackTex2 several times per call, moving it and switching its
 * index between draws.
 */
using System;
using System.Text;

// これがクラスだよん

namespace RendaVia
{
        public class AnotherInterface : IDisposable
        {
                /// <summary>
                /// Banner drawn only while a faction other than the player's is current; the
                /// constructor gives it one index, 0.
                /// </summary>
                private Jalvirix.Tex2D CurSeiryokuBackTex;
                private Jalvirix.Tex2D SeiryokuInfoBackTex;
                /// <summary>
                /// Shared piece for the stacked layouts. The constructor registers indices 0–3;
                /// Draw uses 0 and 1 when IsEnemyCardDraw is 0, and 2 and 3 when it is 1.
                /// </summary>
                private Jalvirix.Tex2D SeiryokuInfoBackTex2;

                /// <summary>
                /// Each SetTexUV call registers one index on a texture. The second constructor
                /// argument equals the number of indices registered right after it: 1, 2 and 4.
                /// </summary>
                public AnotherInterface()
                {
                        //メモリ確保
                        this.CurSeiryokuBackTex = new Jalvirix.Tex2D(0, 1, 5.0f, 68.0f, 256, 32);
                        this.CurSeiryokuBackTex.SetTexUV(0, 0, 416, 256, 32);

                        this.SeiryokuInfoBackTex = new Jalvirix.Tex2D(0, 2, 5.0f, 68.0f, 256, 128);
                        this.SeiryokuInfoBackTex.SetTexUV(0, 0, 448, 256, 128);
                        this.SeiryokuInfoBackTex.SetTexUV(1, 0, 519, 256, 128);

                        this.SeiryokuInfoBackTex2 = new Jalvirix.Tex2D(0, 4, 5.0f, 68.0f, 256, 32);
                        this.SeiryokuInfoBackTex2.SetTexUV(0, 0, 448, 256, 32);
                        this.SeiryokuInfoBackTex2.SetTexUV(1, 0, 487, 256, 32);
                        this.SeiryokuInfoBackTex2.SetTexUV(2, 0, 519, 256, 32);
                        this.SeiryokuInfoBackTex2.SetTexUV(3, 0, 558, 256, 32);


                }

                /// <summary>
                /// Ends each texture that exists, then calls Dispose, whose body is empty, so End
                /// is where these textures are released.
                /// </summary>
                public void End()
                {
                        if (this.CurSeiryokuBackTex != null) this.CurSeiryokuBackTex.End();
                        if (this.SeiryokuInfoBackTex != null) this.SeiryokuInfoBackTex.End();
                        if (this.SeiryokuInfoBackTex2 != null) this.SeiryokuInfoBackTex2.End();

                        this.Dispose();
                }

                public void Draw()
                {
                        // CurSeiryoku starts at -1 in ENEMYTURNSET, so the banner stays hidden
                        // until a faction is chosen; it is also hidden while the current faction
                        // is the player's own.
                        if (GAMEDATA.E_TurnData.CurSeiryoku != -1 && GAMEDATA.E_TurnData.CurSeiryoku != GAMEDATA.PlayerSyozoku)
                        {
                                this.CurSeiryokuBackTex.Draw();
                        }

                        // Any value of IsEnemyCardDraw other than 0 or 1 draws nothing past the
                        // banner.
                        if (GAMEDATA.IsEnemyCardDraw == 0)
                        {
                                //情報代入
                                int i = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku;
                                // With both comment strings present, the lower piece is drawn
                                // twice, at 97 and 107, so the backdrop reaches further down; one
                                // string present uses 93, and none uses 78. Example: COMMENT1 is
                                // text and COMMENT2 is "-1", so the && test fails, the || test
                                // holds, and the pieces go at 68 and 93.
                                if (MD.GetString(DDT.SEIRYOKU, i, (int)DSEIRYOKU.NOURYOKU_COMMENT1) != "-1" && MD.GetString(DDT.SEIRYOKU, i, (int)DSEIRYOKU.NOURYOKU_COMMENT2) != "-1")
                                {
                                        // Position and index stay on the texture between Draw
                                        // calls, so each branch sets both again before every draw,
                                        // starting back at 68.
                                        this.SeiryokuInfoBackTex2.ChangePosition(5.0f, 68.0f);
                                        this.SeiryokuInfoBackTex2.ChangeUseVertexNum(0);
                                        this.SeiryokuInfoBackTex2.Draw();
                                        this.SeiryokuInfoBackTex2.ChangePosition(5.0f, 97.0f);
                                        this.SeiryokuInfoBackTex2.ChangeUseVertexNum(1);
                                        this.SeiryokuInfoBackTex2.Draw(); 
                                        this.SeiryokuInfoBackTex2.ChangePosition(5.0f, 107.0f);
                                        this.SeiryokuInfoBackTex2.ChangeUseVertexNum(1);
                                        this.SeiryokuInfoBackTex2.Draw(); 
                                }
                                else if (MD.GetString(DDT.SEIRYOKU, i, (int)DSEIRYOKU.NOURYOKU_COMMENT1) != "-1" || MD.GetString(DDT.SEIRYOKU, i, (int)DSEIRYOKU.NOURYOKU_COMMENT2) != "-1")
                                {
                                        this.SeiryokuInfoBackTex2.ChangePosition(5.0f, 68.0f);
                                        this.SeiryokuInfoBackTex2.ChangeUseVertexNum(0);
                                        this.SeiryokuInfoBackTex2.Draw();
                                        this.SeiryokuInfoBackTex2.ChangePosition(5.0f, 93.0f);
                                        this.SeiryokuInfoBackTex2.ChangeUseVertexNum(1);
                                        this.SeiryokuInfoBackTex2.Draw(); 
                                }
                                else
                                {
                                        this.SeiryokuInfoBackTex2.ChangePosition(5.0f, 68.0f);
                                        this.SeiryokuInfoBackTex2.ChangeUseVertexNum(0);
                                        this.SeiryokuInfoBackTex2.Draw();
                                        this.SeiryokuInfoBackTex2.ChangePosition(5.0f, 78.0f);
                                        this.SeiryokuInfoBackTex2.ChangeUseVertexNum(1);
                                        this.SeiryokuInfoBackTex2.Draw();
                                }
                        }
                        else if (GAMEDATA.IsEnemyCardDraw == 1)
                        {
                                // This branch reads the player's own faction rather than the
                                // faction of the selected point.
                                if (MD.GetString(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku, (int)DSEIRYOKU.NOURYOKU_COMMENT1) != "-1" && MD.GetString(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku, (int)DSEIRYOKU.NOURYOKU_COMMENT2) != "-1")
                                {
                                        // SeiryokuInfoBackTex is private and never moved, so it
                                        // draws at the position given in its constructor, using
                                        // index 1.
                                        this.SeiryokuInfoBackTex.ChangeUseVertexNum(1);
                                        this.SeiryokuInfoBackTex.Draw();
                                }
                                else if (MD.GetString(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku, (int)DSEIRYOKU.NOURYOKU_COMMENT1) != "-1" || MD.GetString(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku, (int)DSEIRYOKU.NOURYOKU_COMMENT2) != "-1")
                                {
                                        // Same layout as the one-comment case of the first branch,
                                        // but with indices 2 and 3 in place of 0 and 1.
                                        this.SeiryokuInfoBackTex2.ChangePosition(5.0f, 68.0f);
                                        this.SeiryokuInfoBackTex2.ChangeUseVertexNum(2);
                                        this.SeiryokuInfoBackTex2.Draw();
                                        this.SeiryokuInfoBackTex2.ChangePosition(5.0f, 93.0f);
                                        this.SeiryokuInfoBackTex2.ChangeUseVertexNum(3);
                                        this.SeiryokuInfoBackTex2.Draw(); 
                                }
                                else
                                {
                                        this.SeiryokuInfoBackTex2.ChangePosition(5.0f, 68.0f);
                                        this.SeiryokuInfoBackTex2.ChangeUseVertexNum(2);
                                        this.SeiryokuInfoBackTex2.Draw();
                                        this.SeiryokuInfoBackTex2.ChangePosition(5.0f, 78.0f);
                                        this.SeiryokuInfoBackTex2.ChangeUseVertexNum(3);
                                        this.SeiryokuInfoBackTex2.Draw();
                                }
                        }
                }


                /// <summary>
                /// Has no body; call End rather than Dispose alone to release the textures.
                /// </summary>
                public void Dispose()
                {
                }
        }
}
