/*
 * Draws Direct3D primitives and provides frame-time helpers for animation, random numbers,
 * distances and on-screen digits. LineObject, BillBoard and BillBoardFix each own one vertex
 * buffer on the shared GV.VARIABLE.GraphicDevice, rebuild it when their data changes, and draw it.
 * The two billboard classes then hand themselves to a texture object, either an entry of
 * GV.VARIABLE.SystemTexture or their own TexData, to issue the draw. JalvirixFloat and
 * JalvirixTimer advance by GV.P_System.GetDeltaTime(true) on each Calc call. LineObject and
 * BillBoard build their buffer in the constructor, so the device must exist before they are
 * created; End, not Dispose, releases each buffer.
 */
namespace Jalvirix
{
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
#pragma warning disable 1591
/// <summary>
/// A single line segment whose two-vertex buffer is rebuilt on every position or color change, so
/// changing either is costly but drawing is cheap.
/// </summary>
public class LineObject :IDisposable{
    Vector3 FirstPoint;
    Vector3 EndPoint;
	VertexBuffer vertexBuffer=null;//各オブジェ用バーテックスバッファー
    System.Drawing.Color LineColor=System.Drawing.Color.White;//色
    public LineObject(Vector3 p1,Vector3 p2){
        SetPosition(p1,p2);
    }
    public void SetPosition(Vector3 p1,Vector3 p2){
        FirstPoint=p1;
        EndPoint=p2;
        BufferSet();
    }
    public void SetColor(System.Drawing.Color color){
        LineColor=color;
        BufferSet();
    }


    /// <summary>
    /// Replaces the buffer with a new default-pool buffer of two PositionColored vertices, locks
    /// all of it (offset 0, size 0 means the whole buffer), and writes both endpoints with the same
    /// ARGB color.
    /// </summary>
    void BufferSet(){
        if(vertexBuffer!=null)vertexBuffer.Dispose();

        vertexBuffer=new VertexBuffer(typeof(CustomVertex.PositionColored),2,
                                            GV.VARIABLE.GraphicDevice,0,
                                            CustomVertex.PositionColored.Format,Pool.Default);

        GraphicsStream vertexData;
        vertexData=vertexBuffer.Lock(0,0,LockFlags.None);

        CustomVertex.PositionColored[] tempArray=new CustomVertex.PositionColored[2];
        tempArray[0].X=FirstPoint.X;
        tempArray[0].Y=FirstPoint.Y;
        tempArray[0].Z=FirstPoint.Z;
        tempArray[0].Color=LineColor.ToArgb();

        tempArray[1].X=EndPoint.X;
        tempArray[1].Y=EndPoint.Y;
        tempArray[1].Z=EndPoint.Z;
        tempArray[1].Color=LineColor.ToArgb();

        vertexData.Write(tempArray);
        vertexBuffer.Unlock();
    }
    
    /// <summary>
    /// Texture stage 0 is cleared so only the vertex colors show. World is reset to identity
    /// because the vertices already hold world coordinates. LineList with a count of 1 draws
    /// exactly the one segment.
    /// </summary>
    public void Draw(){
        if(GV.VARIABLE.GraphicDevice==null)return;
        //各ステート設定
        GV.VARIABLE.GraphicDevice.SetTexture(0,null);
        GV.VARIABLE.GraphicDevice.Transform.World=Matrix.Identity;
        GV.VARIABLE.GraphicDevice.VertexFormat  = CustomVertex.PositionColored.Format;
        GV.VARIABLE.GraphicDevice.SetStreamSource(0, vertexBuffer, 0);
        GV.VARIABLE.GraphicDevice.DrawPrimitives(PrimitiveType.LineList,0,1);
    }
    
    public void Dispose(){
    }
    /// <summary>
    /// Frees the vertex buffer; the Dispose method above releases nothing.
    /// </summary>
    public void End(){
        if(vertexBuffer!=null)vertexBuffer.Dispose();
    }
}
/// <summary>
/// A textured quad of four PositionColoredTextured vertices that can turn to face the camera; the
/// texture comes from GV.VARIABLE.SystemTexture[GlobalTexNum], or from the instance's own Tex when
/// GlobalTexNum is -1.
/// </summary>
public class BillBoard :IDisposable{
    public Vector3 Position;
    public Matrix MatWorld=Matrix.Identity;
    public VertexBuffer vertexBuffer=null;
    /// <summary>
    /// Normalized start and end UVs (0 to 1), one set per texture region; UseVertNum picks which
    /// region ParamSet writes into the quad.
    /// </summary>
    float[] tex_su,tex_sv,tex_eu,tex_ev;
    public Vector3[] PositionData; //オブジェクト全体のポジションをセットする
    
    public int GlobalTexNum=-1;//GV.VARIABLE.SystemTexture 配列で使う値
    public int NumUseVert=0;//いくつのポリゴンなのか？
    int UseVertNum=0;//今使っているバーテックスの番号
    float Width=0,Height=0;//画像の中から使いたい幅と高さ
    float cut_width=0,cut_height=0;//切り取り
    int Alpha=255;//アルファ設定
    public bool dest_one=false;//表示が一度終わればインスタンスを消去する
    /// <summary>
    /// Dirty flag: Draw rebuilds the vertex buffer through ParamSet only while this is true.
    /// </summary>
    bool IsChangeStatus=false;

    public TexData Tex=null;
    public bool IsBillboard=true;
    public float Scale=1;

    /// <summary>
    /// Every region starts as the whole texture, (0,0) to (1,1). ParamSet runs at once, so numvert
    /// must be at least 1 because it reads index UseVertNum, which is 0.
    /// </summary>
    public BillBoard(int g_texnum,int numvert,
                     float p_x,float p_y,float p_z,
                     float s_x,float s_y,bool isdest){
        GlobalTexNum=g_texnum;
        NumUseVert=numvert;
        
        Position.X=p_x;
        Position.Y=p_y;
        Position.Z=p_z;

        Width=s_x;
        Height=s_y;
        cut_width=s_x;
        cut_height=s_y;

        tex_su=new float[NumUseVert];
        tex_sv=new float[NumUseVert];
        tex_eu=new float[NumUseVert];
        tex_ev=new float[NumUseVert];
        for(int i=0;i<NumUseVert;i++){
            tex_su[i]=0f;
            tex_sv[i]=0f;
            tex_eu[i]=1f;
            tex_ev[i]=1f;
        }
        IsChangeStatus=true;
        PositionData=new Vector3[4];
        //セットとでもする？
        ParamSet();
        if(isdest)dest_one=true;
    }
    public BillBoard(string texpath,int texsize,
                     int numvert,
                     float p_x,float p_y,float p_z,
                     float s_x,float s_y,bool isdest,bool isbillboard){
        // Loads a square texture of texsize by texsize owned by this instance; GlobalTexNum is -1,
        // so SetTexUV and Draw go through Tex.
        Tex=new TexData(texpath,texsize,texsize);        
        
        GlobalTexNum=-1;
        NumUseVert=numvert;
        
        Position.X=p_x;
        Position.Y=p_y;
        Position.Z=p_z;

        Width=s_x;
        Height=s_y;
        cut_width=s_x;
        cut_height=s_y;

        tex_su=new float[NumUseVert];
        tex_sv=new float[NumUseVert];
        tex_eu=new float[NumUseVert];
        tex_ev=new float[NumUseVert];
        for(int i=0;i<NumUseVert;i++){
            tex_su[i]=0f;
            tex_sv[i]=0f;
            tex_eu[i]=1f;
            tex_ev[i]=1f;
        }
        IsChangeStatus=true;
        PositionData=new Vector3[4];
        IsBillboard=isbillboard;
        //セットとでもする？
        ParamSet();
        if(isdest)dest_one=true;
    }
    public void ChangePosition(float x,float y,float z){
        Position.X=x;
        Position.Y=y;
        Position.Z=z;
    }
    public void ChangePosition(Vector3 v){
        Position=v;
    }

    public void ChangePositionPlus(float dx,float dy,float dz){
        Position.X+=dx;
        Position.Y+=dy;
        Position.Z+=dz;
    }
    //使うバーテックスの番号（テクスチャを分割したうちどれを使うのか？）
    public void ChangeUseVertexNum(int vertnum){
        // Must be below NumUseVert, because ParamSet indexes the UV arrays with it; the new region
        // appears on the next Draw.
        UseVertNum=vertnum;
        IsChangeStatus=true;
    }

    //パラメータをセットしてバーテックスを設定する
    public void SetTexUV(int vertnum,int te_su,int te_sv,int wid,int hei){
        // An out-of-range index only raises a message box; the method does not return there. The
        // pixel rectangle becomes UVs by dividing by the texture size, e.g. width 256, te_su 64,
        // wid 32 gives su 0.25 and eu 0.375.
        if(!(vertnum<tex_eu.Length && vertnum>=0))MessageBox.Show("SetTexUVにおけるバーテックス番号が不正です");
    
        if(GlobalTexNum!=-1){
            tex_su[vertnum]=(float)te_su/GV.VARIABLE.SystemTexture[GlobalTexNum].GetWidth();
            tex_sv[vertnum]=(float)te_sv/GV.VARIABLE.SystemTexture[GlobalTexNum].GetHeight();
            tex_eu[vertnum]=((float)te_su+(float)wid)/GV.VARIABLE.SystemTexture[GlobalTexNum].GetWidth();
            tex_ev[vertnum]=((float)te_sv+(float)hei)/GV.VARIABLE.SystemTexture[GlobalTexNum].GetHeight();
        }
        else{
            tex_su[vertnum]=(float)te_su/Tex.GetWidth();
            tex_sv[vertnum]=(float)te_sv/Tex.GetHeight();
            tex_eu[vertnum]=((float)te_su+(float)wid)/Tex.GetWidth();
            tex_ev[vertnum]=((float)te_sv+(float)hei)/Tex.GetHeight();
        }
        IsChangeStatus=true;
    }

    public void SetAlpha(int alpha){
        // Marks the quad dirty only when the value really changes; the range check happens later
        // in ParamSet.
        if(alpha!=Alpha)IsChangeStatus=true;
        Alpha=alpha;
    }

    /// <summary>
    /// Rebuilds the quad centered on the local origin in the XY plane: cut_width wide, with its
    /// height stretched by the draw-area aspect. For an 800 by 600 area the aspect is 1.333, so
    /// cut_height 10 spans Y from -6.67 to 6.67.
    /// </summary>
    public void ParamSet(){
        //バーテックスバッファー作成
        if(vertexBuffer!=null)vertexBuffer.Dispose();
        vertexBuffer=new VertexBuffer(typeof(CustomVertex.PositionColoredTextured),4,GV.VARIABLE.GraphicDevice,0
        ,CustomVertex.PositionColoredTextured.Format,Pool.Default);
        GraphicsStream vertexData=vertexBuffer.Lock(0,0,LockFlags.None);
        CustomVertex.PositionColoredTextured[]tempArray=new CustomVertex.PositionColoredTextured[4];
        
        
        // Color.FromArgb throws for alpha outside 0 to 255, so the value is clamped before the
        // vertex colors are built.
        if(Alpha>255)Alpha=255;
        else if(Alpha<0)Alpha=0;
        
        //上はisbillborad==falseならいらない
        float draw_area_width=GV.P_System.GetDrawAreaWidth();
        float draw_area_height=GV.P_System.GetDrawAreaHeight();
        float draw_aspect=draw_area_width/draw_area_height;
        
        // Vertex color is white with Alpha as its alpha channel. Each vertex's UVs are assigned
        // inside another vertex's block: bottom vertices 0 and 1 get ev, and top vertices 2 and 3
        // get sv. The top of the texture region thus lands on positive Y.
        tempArray[0].Color=System.Drawing.Color.FromArgb(Alpha,System.Drawing.Color.White).ToArgb();
        tempArray[0].X=-cut_width/2;
        tempArray[0].Y=-cut_height/2*draw_aspect;
        tempArray[0].Z=0;
        tempArray[2].Tu=tex_su[UseVertNum];
        tempArray[2].Tv=tex_sv[UseVertNum];

        tempArray[1].Color=System.Drawing.Color.FromArgb(Alpha,System.Drawing.Color.White).ToArgb();
        tempArray[1].X=cut_width/2;
        tempArray[1].Y=-cut_height/2*draw_aspect;
        tempArray[1].Z=0;
        tempArray[3].Tu=tex_eu[UseVertNum];
        tempArray[3].Tv=tex_sv[UseVertNum];

        tempArray[2].Color=System.Drawing.Color.FromArgb(Alpha,System.Drawing.Color.White).ToArgb();
        tempArray[2].X=-cut_width/2;
        tempArray[2].Y=cut_height/2*draw_aspect;
        tempArray[2].Z=0;
        tempArray[0].Tu=tex_su[UseVertNum];
        tempArray[0].Tv=tex_ev[UseVertNum];

        tempArray[3].Color=System.Drawing.Color.FromArgb(Alpha,System.Drawing.Color.White).ToArgb();
        tempArray[3].X=cut_width/2;
        tempArray[3].Y=cut_height/2*draw_aspect;
        tempArray[3].Z=0;
        tempArray[1].Tu=tex_eu[UseVertNum];
        tempArray[1].Tv=tex_ev[UseVertNum];

        // Keeps the local, unscaled corner positions for other code to read.
        for(int i=0;i<4;i++){
            PositionData[i].X=tempArray[i].X;
            PositionData[i].Y=tempArray[i].Y;
            PositionData[i].Z=tempArray[i].Z;
        }
        //バーテックスを作る
        vertexData.Write(tempArray);
        vertexBuffer.Unlock();

        IsChangeStatus=false;
    }
    public void SetIsDest(bool isdest){
        dest_one=isdest;
    }

    public void SetScale(float scale){
        Scale=scale;
    }
    
    /// <summary>
    /// The world matrix is rotation, then scale, then translation. With isnotlote_y true, the
    /// rotation is the inverse of a look-at along the camera's view direction, which turns the quad
    /// to face the camera. With it false, the quad keeps its local orientation.
    /// </summary>
    public void Draw(bool isnotlote_y){
        //計算
        Matrix TempMatScaling=Matrix.Scaling(Scale,Scale,Scale);
        Matrix TempMatLookAt=Matrix.Identity;
        if(isnotlote_y){
            TempMatLookAt=Matrix.LookAtLH(new Vector3(0,0,0),
            GV.P_Graphic.GetCameraParam(CAMERADATA.TARGET)-GV.P_Graphic.GetCameraParam(CAMERADATA.POSITION),
            new Vector3(0,1,0));
            TempMatLookAt.Invert();
        }
        Matrix TempMatWorld=Matrix.Translation(Position);
        // In DirectX row-vector order, S*T scales first and then moves to Position; TempMatWorld
        // itself still holds only the translation.
        TempMatScaling*=TempMatWorld;

        Matrix WorldMatrix=TempMatLookAt*TempMatScaling;
        
        GV.VARIABLE.GraphicDevice.Transform.World=Matrix.Identity;
        
        
        GV.VARIABLE.GraphicDevice.Transform.World = TempMatWorld;
        // Only this last assignment stays in effect when the texture draws.
        GV.VARIABLE.GraphicDevice.Transform.World = WorldMatrix;
                
        // Rebuilding after the transforms means SetAlpha, SetTexUV or ChangeUseVertexNum calls
        // made since the last frame show up in this draw.
        if(IsChangeStatus)ParamSet();
        
        if(GlobalTexNum!=-1)GV.VARIABLE.SystemTexture[GlobalTexNum].Draw(this);
        else Tex.Draw(this);
    }
    
    public void End(){
        // Only this line frees anything; both Dispose calls have empty bodies.
        if(vertexBuffer!=null)vertexBuffer.Dispose();
        Dispose();
        Dispose();
    }
    public void Dispose(){
    }
}
/// <summary>
/// A textured quad without vertex color whose bottom edge sits on its origin. It turns only about Y
/// to face the camera and is placed through a projection round trip. The constructor builds no
/// buffer; the first Draw does, because IsChangeStatus starts true.
/// </summary>
public class BillBoardFix :IDisposable{
    public Vector3 Position;
    public Matrix MatWorld=Matrix.Identity;
    /// <summary>
    /// Translation to Position, rebuilt by each ChangePosition overload; Draw applies it last.
    /// </summary>
    public Matrix MatTrans=Matrix.Identity;
    public VertexBuffer vertexBuffer=null;
    float[] tex_su,tex_sv,tex_eu,tex_ev;

    public int GlobalTexNum=-1;//GV.VARIABLE.SystemTexture 配列で使う値
    public int NumUseVert=0;//いくつのポリゴンなのか？
    int UseVertNum=0;//今使っているバーテックスの番号
    float Width=0,Height=0;//画像の中から使いたい幅と高さ
    float cut_width=0,cut_height=0;//切り取り
    int alpha=255;//アルファ設定
    public bool dest_one=false;//表示が一度終わればインスタンスを消去する
    bool IsChangeStatus=false;

    public BillBoardFix(int g_texnum,int numvert,
                        float p_x,float p_y,float p_z,
                        float s_x,float s_y){
        GlobalTexNum=g_texnum;
        NumUseVert=numvert;

        Position.X=p_x;
        Position.Y=p_y;
        Position.Z=p_z;

        Width=s_x;
        Height=s_y;
        cut_width=s_x;
        cut_height=s_y;

        tex_su=new float[NumUseVert];
        tex_sv=new float[NumUseVert];
        tex_eu=new float[NumUseVert];
        tex_ev=new float[NumUseVert];
        for(int i=0;i<NumUseVert;i++){
            tex_su[i]=0f;
            tex_sv[i]=0f;
            tex_eu[i]=1f;
            tex_ev[i]=1f;
        }
        IsChangeStatus=true;

        // Starts as a zero translation, so a freshly built instance adds no offset until a
        // ChangePosition call.
        MatTrans.Translate(0,0,0);
    }
    public void ChangePosition(float x,float y,float z){
        Position.X=x;
        Position.Y=y;
        Position.Z=z;
        MatTrans.Translate(Position);
    }
    public void ChangePosition(Vector3 v){
        Position=v;
        MatTrans.Translate(Position);
    }

    public void ChangePositionPlus(float dx,float dy,float dz){
        Position.X+=dx;
        Position.Y+=dy;
        Position.Z+=dz;
        MatTrans.Translate(Position);

    }
    //使うバーテックスの番号（テクスチャを分割したうちどれを使うのか？）
    public void ChangeUseVertexNum(int vertnum){
        UseVertNum=vertnum;
        IsChangeStatus=true;
    }

    //パラメータをセットしてバーテックスを設定する
    public void SetTexUV(int vertnum,int te_su,int te_sv,int wid,int hei){
        // Always reads the size from SystemTexture[GlobalTexNum]. It does not set IsChangeStatus,
        // so new UVs reach the buffer on the next rebuild, e.g. after ChangeUseVertexNum.
        if(!(vertnum<tex_eu.Length && vertnum>=0))MessageBox.Show("SetTexUVにおけるバーテックス番号が不正です");

        tex_su[vertnum]=(float)te_su/GV.VARIABLE.SystemTexture[GlobalTexNum].GetWidth();
        tex_sv[vertnum]=(float)te_sv/GV.VARIABLE.SystemTexture[GlobalTexNum].GetHeight();
        tex_eu[vertnum]=((float)te_su+(float)wid)/GV.VARIABLE.SystemTexture[GlobalTexNum].GetWidth();
        tex_ev[vertnum]=((float)te_sv+(float)hei)/GV.VARIABLE.SystemTexture[GlobalTexNum].GetHeight();
    }

    /// <summary>
    /// The quad runs from Y 0 to cut_height with no aspect scaling, so it stands on its anchor
    /// point. It uses the same crosswise UV pattern as BillBoard.ParamSet, placing the region's top
    /// at the upper edge.
    /// </summary>
    public void ParamSet(){
        //バーテックスバッファー作成
        if(vertexBuffer!=null)vertexBuffer.Dispose();
        vertexBuffer=new VertexBuffer(typeof(CustomVertex.PositionTextured),4,GV.VARIABLE.GraphicDevice,0
        ,CustomVertex.PositionTextured.Format,Pool.Default);
        GraphicsStream vertexData=vertexBuffer.Lock(0,0,LockFlags.None);
        CustomVertex.PositionTextured[]tempArray=new CustomVertex.PositionTextured[4];


        if(alpha>256)alpha=255;
        else if(alpha<0)alpha=0;

        tempArray[0].X=-cut_width/2;
        tempArray[0].Y=0;
        tempArray[0].Z=0;
        tempArray[2].Tu=tex_su[UseVertNum];
        tempArray[2].Tv=tex_sv[UseVertNum];


        tempArray[1].X=cut_width/2;
        tempArray[1].Y=0;
        tempArray[1].Z=0;
        tempArray[3].Tu=tex_eu[UseVertNum];
        tempArray[3].Tv=tex_sv[UseVertNum];

        tempArray[2].X=-cut_width/2;
        tempArray[2].Y=cut_height;
        tempArray[2].Z=0;
        tempArray[0].Tu=tex_su[UseVertNum];
        tempArray[0].Tv=tex_ev[UseVertNum];

        tempArray[3].X=cut_width/2;
        tempArray[3].Y=cut_height;
        tempArray[3].Z=0;
        tempArray[1].Tu=tex_eu[UseVertNum];
        tempArray[1].Tv=tex_ev[UseVertNum];


        //バーテックスを作る
        vertexData.Write(tempArray);
        vertexBuffer.Unlock();

        IsChangeStatus=false;
    }
    public void Draw(){
        // The camera is set first, so the View and Projection read below come from the current
        // camera.
        GV.P_Graphic.SetCamera();
        Vector3 TempCam=GV.P_Graphic.GetCameraParam(CAMERADATA.TARGET)-GV.P_Graphic.GetCameraParam(CAMERADATA.POSITION);
        
        Matrix TempMatwo=Matrix.Identity;
        // Yaw is taken from the horizontal view direction. For direction (1,0,1), atan(1) is π/4,
        // giving -π/4+π/2 = π/4. When X is 0, the quad is left unrotated.
        if(TempCam.X>0)
            TempMatwo.RotateY(-(float)System.Math.Atan(TempCam.Z/TempCam.X)+(float)Math.PI/2);
        else if(TempCam.X==0)
            TempMatwo=Matrix.Identity;
        else if(TempCam.X<0)
            TempMatwo.RotateY(-(float)System.Math.Atan(TempCam.Z/TempCam.X)-(float)Math.PI/2);

        
        Matrix TempMatviewRotInv=Matrix.Invert(GV.VARIABLE.GraphicDevice.Transform.View);
        TempMatviewRotInv.M41=0;
        TempMatviewRotInv.M42=0;
        TempMatviewRotInv.M43=0;
        
        // Position is pushed through view and projection, then back through the inverse of the
        // fixed orthographic matrix and the inverse view. This yields the world point that Matside
        // translates to.
        Vector3 outvec=Vector3.TransformCoordinate(Position,GV.VARIABLE.GraphicDevice.Transform.View);
        outvec=Vector3.TransformCoordinate(outvec,GV.VARIABLE.GraphicDevice.Transform.Projection);

        // Replaces the device projection with this fixed orthographic matrix, which stays set
        // after Draw returns.
        Matrix TempMatport=Matrix.OrthoLH(800,600,0,1800);
        Matrix InverseProject=Matrix.Invert(TempMatport);
        outvec.TransformCoordinate(InverseProject);
        Matrix InverseView=Matrix.Invert(GV.VARIABLE.GraphicDevice.Transform.View);
        outvec.TransformCoordinate(InverseView);
        
        Matrix Matside=Matrix.Identity;
        Matside.Translate(outvec);
        
        // Final world is yaw, then Matside, then MatTrans; Position therefore contributes twice,
        // through the round trip and through MatTrans.
        MatWorld=Matrix.Identity;
        MatWorld.Multiply(TempMatwo);
        MatWorld*=Matside;
        MatWorld.Multiply(MatTrans);
        

        GV.VARIABLE.GraphicDevice.Transform.World = MatWorld;
        GV.VARIABLE.GraphicDevice.Transform.Projection = TempMatport;
        if(IsChangeStatus)ParamSet();
        // GlobalTexNum must be a valid SystemTexture index here; this class has no texture of its
        // own.
        GV.VARIABLE.SystemTexture[GlobalTexNum].Draw(this);
    }
    public void End(){
        if(vertexBuffer!=null)vertexBuffer.Dispose();
        Dispose();
        Dispose();
    }
    public void Dispose(){
    }
}
/// <summary>
/// Keyframe animator. FrameTime[i] is the time from key i to the next, and FrameValue[i] is the
/// value at key i. After the last key, the value blends back to the first.
/// </summary>
public class JalvirixFloat{
    float Value;
    float CurrentTime;
    int CurrentFrameNum,CurrentRepeatFrameNum;
    float[] FrameTime;
    float[] FrameValue;
    int NumFrameCount;
    int NumRepaet;
    bool IsStop;

    public JalvirixFloat(){
        Value=0;
        CurrentTime=0;
        CurrentFrameNum=0;
        CurrentRepeatFrameNum=0;
        FrameTime=new float[0];
        FrameValue=new float[0];
        NumFrameCount=0;
        NumRepaet=-1;//無限
        IsStop=false;
    }
    /// <summary>
    /// Copies both arrays; value must be at least as long as frametime. Calc indexes FrameTime[0],
    /// so at least one key is needed before the first Calc.
    /// </summary>
    public void SetData(float[] frametime,float[] value){
        NumFrameCount=frametime.Length;
        FrameTime=new float[NumFrameCount];
        FrameValue=new float[NumFrameCount];
        for(int i=0;i<NumFrameCount;i++){
            FrameTime[i]=frametime[i];
            FrameValue[i]=value[i];
        }
    }
    /// <summary>
    /// -1, the default, loops forever; 0 plays once. Any other N plays N+1 times, since the counter
    /// is compared before it is increased.
    /// </summary>
    public void SetRepeatNum(int num){
        NumRepaet=num;
    }
    public float GetValue(){
        return Value;
    }
    public void SetValue(float value){
        Value=value;
    }
    /// <summary>
    /// Moves past at most one key per call and leaves any excess time in CurrentTime. Example:
    /// times {1,2}, values {0,10}. At 0.5 s the value is 5. At 1.5 s it is on key 1 with per 0.25,
    /// giving 10*0.75+0*0.25 = 7.5.
    /// </summary>
    public void Calc(){
        if(!IsStop)CurrentTime+=(float)GV.P_System.GetDeltaTime(true);
        if(CurrentTime>=FrameTime[CurrentFrameNum]){
            CurrentTime-=FrameTime[CurrentFrameNum];
            CurrentFrameNum++;
            if(CurrentFrameNum>=NumFrameCount){
                // Stops when NumRepaet is 0 (play once) or when the repeat counter reaches
                // NumRepaet, resting on the first value. A value of -1 never stops and loops
                // forever without counting.
                if(!(NumRepaet!=0 && (CurrentRepeatFrameNum!=NumRepaet || NumRepaet==0))){IsStop=true;CurrentFrameNum=0;CurrentTime=0;}
                else{
                    // With N 2, the counter goes 0 to 1, then 1 to 2, and the third end stops,
                    // giving three passes.
                    if(NumRepaet!=-1){
                        CurrentRepeatFrameNum++;
                        CurrentFrameNum=0;
                    }
                    else CurrentFrameNum=0;
                }
            }
        }
        // per is the fraction of the current key's time used. The last key interpolates toward
        // FrameValue[0], which closes the loop.
        float per=CurrentTime/FrameTime[CurrentFrameNum];
        if(CurrentFrameNum!=NumFrameCount-1)
            Value=FrameValue[CurrentFrameNum]*(1-per)+FrameValue[CurrentFrameNum+1]*per;
        else
            Value=FrameValue[CurrentFrameNum]*(1-per)+FrameValue[0]*per;
    }
}
public class JalvirixVector2{
    /// <summary>
    /// Two independent animators, each needing its own SetData before Calc.
    /// </summary>
    public JalvirixFloat X,Y;
    public JalvirixVector2(){
        X=new JalvirixFloat();
        Y=new JalvirixFloat();
    }
}
public class JalvirixVector3{
    /// <summary>
    /// Three independent animators, each set and advanced separately.
    /// </summary>
    public JalvirixFloat X,Y,Z;
    public JalvirixVector3(){
        X=new JalvirixFloat();
        Y=new JalvirixFloat();
        Z=new JalvirixFloat();
    }
}
/// <summary>
/// Moves Data back and forth between MinNum and MaxNum at Speed units per second. Flag starts
/// false, so the first calls move down. Example: Data 5, Speed 2, delta 0.5 gives 4.
/// </summary>
public class JalvirixTimer{
    bool Flag;//true:min->maxへ　false:max->min
    float Data,MaxNum,MinNum;
    int Speed;

    public JalvirixTimer(float initnum,float maxnum,float minnum,int speed){
        Data=initnum;
        MaxNum=maxnum;
        MinNum=minnum;
        Speed=speed;
    }
    public float Calc(){
        if(Flag){
            Data+=(float)GV.P_System.GetDeltaTime(true)*Speed;
            // Clamps to the bound and reverses, so Data never leaves the range; leftover motion
            // past the bound is dropped.
            if(Data>=MaxNum){
                Data=MaxNum;
                Flag=false;
            }
        }
        else{
            Data-=(float)GV.P_System.GetDeltaTime(true)*Speed;
            if(Data<=MinNum){
                Data=MinNum;
                Flag=true;
            }
        }
        return Data;
    }
    public float GetData(){
        return Data;
    }
}
public class JalvirixFunc{
    /// <summary>
    /// Created on first use and shared by all callers. Next(min,max) includes min and excludes max.
    /// </summary>
    static System.Random Rand=null;
    public static void SetIFMode(int mode){
        GV.VARIABLE.CurIFMode=mode;
    }
    public static int GetIFMode(){
        return GV.VARIABLE.CurIFMode;
    }
    
    public static int GetRandomNum(int min,int max){
        if(Rand==null)Rand=new System.Random();
        return Rand.Next(min,max);
    }
    public static float GetDistance(Vector2 v1,Vector2 v2){
        float dist=(v1.X-v2.X)*(v1.X-v2.X)+(v1.Y-v2.Y)*(v1.Y-v2.Y);
        dist=(float)Math.Sqrt(dist);
        return dist;
    }
    public static float GetDistance(int p1_x,int p1_y,int p2_x,int p2_y){
        // The squares and their sum are computed in int before the conversion to float.
        float dist=(p1_x-p2_x)*(p1_x-p2_x)+(p1_y-p2_y)*(p1_y-p2_y);
        dist=(float)Math.Sqrt(dist);
        return dist;
    }
}
/// <summary>
/// Draws an integer one digit at a time with a shared Tex2D, whose region i must show digit i. End
/// ends that texture, so this instance owns the Tex2D it is given.
/// </summary>
public class JalvirixSuuji:IDisposable{
    int Haba=0;
    int Tate=0,Yoko=0;
    Tex2D BaseTex=null;
    public JalvirixSuuji(Tex2D suuji_tex,int tate,int yoko,int suuji_haba){
        BaseTex=suuji_tex;
        Haba=suuji_haba;
        Tate=tate;Yoko=yoko;
    }
    public void Draw(int num,int x,int y,bool is_bottomset){
        //まず桁を見てみる
        int tan=-1;
        int hetasa=0;
        System.Collections.Generic.List<int> list=new System.Collections.Generic.List<int>();
        // Counts digits by dividing by -10, -100, and so on until the quotient is 0. For 345 the
        // quotients are -34, -3 and then 0, giving 3. For 0 the count is 1.
        while(true){
            hetasa++;
            tan*=10;
            if(num/tan==0)break;
        }
        //右から入れる
        tan=1;
        int temp=num;
        // Starts from the highest power, 100 for three digits, so list gets digits most
        // significant first: 3, 4, 5.
        for(int i=0;i<hetasa-1;i++){
            tan*=10;
        }
        int temp2=0;
        for(int i=0;i<hetasa;i++){
            temp2=temp/tan;
            list.Add(temp2);
            temp%=tan;
            tan/=10;
        }
        System.Collections.Generic.List<int> list2=new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<int> list3=new System.Collections.Generic.List<int>();
        for(int i=0;i<hetasa;i++){
            // With is_bottomset, the units digit sits at x and higher digits step left by Haba,
            // right-aligning the number. Otherwise the leading digit is at x and the number grows
            // rightward.
            if(is_bottomset){
                list2.Add(list[hetasa-i-1]);
                list3.Add(x-i*Haba);
            }
            else{
                list2.Add(list[i]);
                list3.Add(x+i*Haba);
            }
        }
        // One texture instance is moved, switched to the digit's region and drawn for each digit
        // in turn.
        for(int i=0;i<list2.Count;i++){
            BaseTex.ChangePosition(list3[i],y);
            BaseTex.ChangeUseVertexNum(list2[i]);
            BaseTex.Draw();
        }
        list2.Clear();
        list3.Clear();
    }
    public void Dispose(){
    }
    public void End(){
        if(BaseTex!=null)BaseTex.End();
        Dispose();
    }
}	
public class AnimParam{
    /// <summary>
    /// Three counts carried together, all starting at 0.
    /// </summary>
    public int NumAnim,NumTex,NumEffect;
    public AnimParam(){
    }
}
#pragma warning restore 1591
}
