/*
 * Keeps a list of small markers tied to map points and draws each one every frame at its point's
 * map position, shifted by the shared MoveData scroll offset. SetMoji adds a marker for a point,
 * DeleteMoji removes every marker for that point, and Draw picks MojiTex cell 0, 1 or 2 by marker
 * type.
 */
using System;
using System.Collections.Generic;
using Jalvirix;

namespace RendaVia {
    //実行中画面に出る文字関連を総括するシステム
    public class MojiSystem {
        public Tex2D MojiTex;
        //存在する文字のリスト
        private List<Moji> MojiList;

        //新しい実行中の文字表示システム
        public MojiSystem() {
            MojiList = new List<Moji>();
            // Three 32×16 cells spaced 16 apart along the third argument. A marker's Type selects
            // one.
            MojiTex = new Tex2D(2, 3, 0, 0, 32, 16);
            for (int i = 0; i < 3; i++) {
                MojiTex.SetTexUV(i, 540, 16*i, 32, 16);
            }
        }
        //破棄
        public void End() {
            if (MojiTex != null) {
                MojiTex.End();
            }
            if (MojiList != null) {
                for (int i = 0; i < MojiList.Count; i++) {
                    if (MojiList[i] != null) {
                        MojiList[i].End();
                    }
                }
            }
        }

        //描画
        public void Draw() {
            GAMEMODE mode = CL7G.GetGameMode();
            // Markers are hidden in SL_MAIN and SL_DATASELECT but stay in the list.
            if (mode == GAMEMODE.SL_MAIN || mode == GAMEMODE.SL_DATASELECT) {
                //実行中とデータ選択中は表示しない
                return;
            }
            for (int i = 0; i < MojiList.Count; i++) {
                // Net offsets are X − 6 and Y − 23 from the point's coordinates, plus MoveData. A
                // point at 100, 200 with no scroll draws at 94, 177.
                int x = MojiList[i].X - 12 + GAMEDATA.MoveData.X + 6;
                int y = MojiList[i].Y - 12 + GAMEDATA.MoveData.Y - 11;
                // Types 0, 1 and 2 draw the matching cell, and any other type is skipped.
                if (MojiList[i].Type == 0) {
                    MojiTex.ChangePosition(x, y);
                    MojiTex.ChangeUseVertexNum(MojiList[i].Type);
                    MojiTex.Draw();
                } else if (MojiList[i].Type == 1) {
                    MojiTex.ChangePosition(x, y);
                    MojiTex.ChangeUseVertexNum(MojiList[i].Type);
                    MojiTex.Draw();
                } else if (MojiList[i].Type == 2) {
                    MojiTex.ChangePosition(x, y);
                    MojiTex.ChangeUseVertexNum(MojiList[i].Type);
                    MojiTex.Draw();
                }
            }
        }


        //新たにセット
        public void SetMoji(int type, int po_num) {
            MojiList.Add(new Moji(type, po_num));
        }
        /// <summary>
        /// 文字の消去（毎回、配置したユニットの削除と同時に呼ばれる）
        /// </summary>
        /// <param name="po_num">消去される土地IDを受け取って削除</param>
        public void DeleteMoji(int po_num) {
            // i is stepped back after RemoveAt so the element that slides into slot i is checked
            // too. Every marker on po_num is removed, not just the first.
            for (int i = 0; i < MojiList.Count; i++) {
                if (MojiList[i].PointNum == po_num) {
                    MojiList[i].End();
                    MojiList.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// 中身の文字
        /// </summary>
        public class Moji : IDisposable {
            /// <summary>
            /// 種類に応じて表示する文字を変える。
            /// </summary>
            /// <param name="type">1状態異常、2支配</param>
            /// <param name="po_num">１土地分中身を常時確認することになるので大変お手数。ここで決定します</param>
            public Moji(int type, int po_num) {
                PointNum = po_num;
                // The map position is read once here from MD's POINT data, and Draw uses these
                // stored values.
                X = MD.GetInt(DDT.POINT, po_num, (int)DPOINT.X);
                Y = MD.GetInt(DDT.POINT, po_num, (int)DPOINT.Y);
                Type = type;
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
            /// <summary> 文字の種類 </summary>
            public int Type;
            /// <summary> タイマー </summary>
            public float Timer;
            /// <summary> 場所確認用 </summary>
            public int PointNum = -1;
        }
    }
}
