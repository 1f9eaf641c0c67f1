/*
 * Draws numbers with five ten-cell digit textures. OnlyDraw paints a number at a given spot for
 * the current frame only, while SetSuuji queues floating numbers that DrawMapSuuji animates over
 * the map each frame. A queued number rises and fades in, holds, then sinks and fades out on its
 * timer, and is removed after its timer passes 2.5. A number created with isendflag sets
 * E_TurnData.IsAutoDamageEnd once its timer passes 2.0. DeleteTargetSuuji drops every queued
 * number for a point.
 */
using System;
using System.Collections.Generic;
using Jalvirix;

namespace RendaVia {
    //実行中画面に出る数字関連を総括するシステム
    public class SuujiSystem {
        //文字管理
        public Tex2D[] SuujiTex;
        //存在する数字のリスト
        private List<Suuji> SuujiList;


        //新しい数字表示システム
        public SuujiSystem() {
            // Sets 0 and 3 are 8×8 digits, and sets 1, 2 and 4 are 8×16. Each holds digits 0 to 9
            // in cells 8 apart starting at 450, on the row given by the third argument. OnlyDraw
            // uses sets 0 and 3, and queued numbers use Type + 1.
            SuujiTex = new Tex2D[5];
            SuujiList = new List<Suuji>();
            for (int i = 0; i < 5; i++) {
                if (i == 0) {
                    SuujiTex[0] = new Tex2D(2, 10, 0, 0, 8, 8);
                    for (int j = 0; j < 10; j++) {
                        SuujiTex[0].SetTexUV(j, 450 + 8 * j, 0, 8, 8);                        
                    }
                } else if (i == 1) {
                    SuujiTex[i] = new Tex2D(2, 10, 0, 0, 8,16);
                    for (int j = 0; j < 10; j++) {
                        SuujiTex[i].SetTexUV(j, 450 + 8 * j, 24, 8, 16);
                    }
                } else if (i == 2) {
                    SuujiTex[i] = new Tex2D(2, 10, 0, 0, 8, 16);
                    for (int j = 0; j < 10; j++) {
                        SuujiTex[i].SetTexUV(j, 450 + 8 * j, 8, 8, 16);
                    }
                } else if (i == 3) {
                    SuujiTex[i] = new Tex2D(2, 10, 0, 0, 8, 8);
                    for (int j = 0; j < 10; j++) {
                        SuujiTex[i].SetTexUV(j, 450 + 8 * j, 40, 8, 8);
                    }
                } else if (i == 4) {
                    SuujiTex[i] = new Tex2D(2, 10, 0, 0, 8, 16);
                    for (int j = 0; j < 10; j++) {
                        SuujiTex[i].SetTexUV(j, 450 + 8 * j, 48, 8, 16);
                    }
                }
            }
        }
        public void End() {
            if (SuujiTex != null) {
                for (int i = 0; i < SuujiTex.Length; i++) {
                    if (SuujiTex[i] != null) {
                        SuujiTex[i].End();
                    }
                }
            }
            if (SuujiList != null) {
                for (int i = 0; i < SuujiList.Count; i++) {
                    if (SuujiList[i] != null) {
                        SuujiList[i].End();
                    }
                }
            }
        }

        /// <summary>
        /// 座標指定で数値を一定時間表示するだけ
        /// </summary>
        /// <param name="num">表示数値。10までなら１桁表記</param>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <param name="iswhite">真っ白表示常時ならtrue</param>
        /// <param name="left_shift">左詰めするならtrue</param>
        public void OnlyDraw(int num,int x,int y,bool iswhite,bool left_shift) {
            // Set 3 is the default, and set 0 is used when iswhite is true.
            int color = 3;
            if (iswhite) {
                color = 0;
            }
            //文字管理
            int hyaku = num / 100;
            int  jyuu = (num - 100 * hyaku) / 10;
            int iti = num % 10;
            // Left-aligned: digits start at x and advance 6 pixels each. Three digits are drawn
            // only when hundreds is non-zero, and a lone 0 is nudged 1 pixel right.
            if (left_shift) {
                if (hyaku >0) {
                    SuujiTex[color].ChangePosition(x, y);
                    SuujiTex[color].ChangeUseVertexNum(hyaku);
                    SuujiTex[color].Draw();
                    SuujiTex[color].ChangePosition(x+6, y);
                    SuujiTex[color].ChangeUseVertexNum(jyuu);
                    SuujiTex[color].Draw();
                    SuujiTex[color].ChangePosition(x+12, y);
                    SuujiTex[color].ChangeUseVertexNum(iti);
                    SuujiTex[color].Draw();
                } else if (jyuu > 0) {
                    SuujiTex[color].ChangePosition(x, y);
                    SuujiTex[color].ChangeUseVertexNum(jyuu);
                    SuujiTex[color].Draw();
                    SuujiTex[color].ChangePosition(x + 6, y);
                    SuujiTex[color].ChangeUseVertexNum(iti);
                    SuujiTex[color].Draw();
                } else {
                    if (iti == 0) {
                        SuujiTex[color].ChangePosition(x + 1, y);
                    } else {
                        SuujiTex[color].ChangePosition(x, y);
                    }
                    SuujiTex[color].ChangeUseVertexNum(iti);
                    SuujiTex[color].Draw();
                }
            } else {
                // Right-aligned: ones sit at x + 6, and tens at x only when non-zero. This branch
                // draws no hundreds digit.
                if (jyuu > 0) {
                    SuujiTex[color].ChangePosition(x, y);
                    SuujiTex[color].ChangeUseVertexNum(jyuu);
                    SuujiTex[color].Draw();
                }
                SuujiTex[color].ChangePosition(x + 6, y);
                SuujiTex[color].ChangeUseVertexNum(iti);
                SuujiTex[color].Draw();
            }
        }

        //画像描画
        public void DrawMapSuuji() {
            for (int i = 0; i < SuujiList.Count; i++) {
                // The net X offset is −4 plus MoveData.X, with the ones digit 6 pixels further
                // right. Y is the stored value minus 23 plus MoveData.Y.
                int upy = 0, x = SuujiList[i].X - 12 + GAMEDATA.MoveData.X + 8;
                int y = SuujiList[i].Y - 12 + GAMEDATA.MoveData.Y - 11; int alpha = 255;

                // IsSkip_LEFT holds a number still fading in at 0.5 and pushes any other past 2.5
                // so it finishes this frame. IsSkip runs the timer three times as fast.
                if (GAMEDATA.E_TurnData.IsSkip_LEFT) {
                    if (SuujiList[i].Timer <= 0.5f) {
                        SuujiList[i].Timer = 0.5f;
                    } else {
                        SuujiList[i].Timer=2.51f;
                    }
                } else if (GAMEDATA.E_TurnData.IsSkip) {
                    SuujiList[i].Timer += ((float)(GV.P_System.GetDeltaTime(true)) * 3.0f);
                } else {
                    SuujiList[i].Timer += (float)GV.P_System.GetDeltaTime(true);
                }
                // Up to 0.5 the number fades in while the offset 15 − 30t shrinks to 0; at 0.25,
                // alpha is 125 and the offset is 7. From 0.5 to 1.5 it holds at 255 with no
                // offset. After 1.5, alpha drops by 500 per second and the offset turns negative;
                // at 2.0, alpha is 5 and the offset is −15.
                if (SuujiList[i].Timer <= 0.5f) {
                    //最初は上に行く為に計算
                    alpha = (int)(500 * SuujiList[i].Timer);
                    upy = (int)(15-SuujiList[i].Timer*30);
                } else if (SuujiList[i].Timer <= 1.5f) {
                    alpha = 255;
                } else {
                    //最後は下に行く為に計算
                    alpha = 255-(int)(500 * (SuujiList[i].Timer - 1.5f));
                    upy = (int)(-(SuujiList[i].Timer - 1.5f) * 30);
                }
                
                y += upy;
                //2桁以上なら十の位描画
                if (SuujiList[i].Jyuu>=1) {
                    SuujiTex[SuujiList[i].Type + 1].ChangeAlpha(alpha);
                    SuujiTex[SuujiList[i].Type + 1].ChangeUseVertexNum(SuujiList[i].Jyuu);
                    SuujiTex[SuujiList[i].Type + 1].ChangePosition(x, y);
                    SuujiTex[SuujiList[i].Type + 1].Draw();
                }

                //１の位
                SuujiTex[SuujiList[i].Type + 1].ChangeAlpha(alpha);
                SuujiTex[SuujiList[i].Type + 1].ChangePosition(x + 6, y);
                SuujiTex[SuujiList[i].Type + 1].ChangeUseVertexNum(SuujiList[i].Iti);
                SuujiTex[SuujiList[i].Type + 1].Draw();
                // Clearing IsFlag makes the signal fire once, even though the timer keeps running
                // past 2.0.
                if (SuujiList[i].Timer > 2.0f && SuujiList[i].IsFlag) {
                    SuujiList[i].IsFlag = false;
                    //ダメージスキップを解除
                    GAMEDATA.E_TurnData.IsAutoDamageEnd = true;
                }
                // Removal steps i back so the next entry is not skipped.
                if (SuujiList[i].Timer > 2.5f) {
                    SuujiList[i].End();
                    SuujiList.RemoveAt(i);
                    i--;
                }
            }
        }
        //特定の場所の数通り削除
        public void DeleteTargetSuuji(int po_num) {
            // Removes every number for po_num, stepping i back after each removal, and returns
            // once the list is empty.
            for (int i = 0; i < SuujiList.Count; i++) {
                if (SuujiList[i].PointNum == po_num) {
                    SuujiList[i].End();
                    SuujiList.RemoveAt(i);
                    i--;
                    if (SuujiList.Count == 0) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 表示を新たに発生
        /// </summary>
        /// <param name="po_num">モニターする土地番号</param>
        /// <param name="num">表示する数値、HPは自動でとってくるのでこれはまさに数値</param>
        /// <param name="type">図柄の種類</param>
        /// <param name="x">描画位置X</param>
        /// <param name="y">描画位置Y</param>
        /// <param name="isendflag">ダメージ演算が自動で終了するがゆえに、一回のダメージで同時に発生するフラグ</param>
        public void SetSuuji(int po_num, int num, int x, int y, int type, bool isendflag) {
            // The parameter order differs from the Suuji constructor, which takes type ahead of x
            // and y.
            SuujiList.Add(new Suuji(po_num, num, type, x, y,isendflag));
        }

        /// <summary>
        /// 中身の数字
        /// </summary>
        public class Suuji : IDisposable {
            /// <summary>
            /// 表示を新たに発生
            /// </summary>
            /// <param name="po_num">モニターする土地番号</param>
            /// <param name="num">表示する数値、HPは自動でとってくるのでこれはまさに数値</param>
            /// <param name="type">図柄の種類、−２だとじゃあ残夜の幻影使ってって無視。－１だとダメージ。０、１、２は回復・・・</param>
            /// <param name="x">描画位置X</param>
            /// <param name="y">描画位置Y</param>
            /// <param name="isflag">ダメージ演算が自動で終了するがゆえに、一回のダメージで同時に発生するフラグ</param>
            public Suuji(int po_num,int num, int type, int x,int y,bool isflag) {
                PointNum = po_num;
                X = x;
                Y = y;
                Type = type;
                // Only two digits are kept, so 37 gives Jyuu 3 and Iti 7. Timer starts at its
                // default of 0.
                Jyuu = num / 10;
                Iti = num % 10;
                IsFlag = isflag;
            }

            //破棄
            public void End() {
                Dispose();
            }
            public void Dispose() {
            }

            /// <summary> 描画開始座標 </summary>
            public int X;
            /// <summary> 描画開始座標 </summary>
            public int Y;
            /// <summary> 数値の種類 </summary>
            public int Type;
            /// <summary> X桁目 </summary>
            public int Jyuu;
            /// <summary> X桁目 </summary>
            public int Iti;
            /// <summary> x秒間表示(ふよふよするやつ) </summary>
            public float Timer;
            /// <summary> ダメージ演算処理を監視するフラグ </summary>
            public bool IsFlag;
            /// <summary> 場所確認用 </summary>
            public int PointNum = -1;
        }
    }
}
