/*
 * Runs each frame as an ordered chain of tasks. TaskManager keeps a static doubly linked list
 * sorted by ascending priority with TopTask at the head and TailTask at the end, so tasks whose
 * priorities lie between theirs run after TopTask's BeginScene and before TailTask's EndScene and
 * Present. Each Loop call runs the active tasks, switches on tasks added since the last call, and
 * unlinks tasks marked for killing; PrioKill, TypeKill, TargetKill and PrioKillAllGameTask only
 * mark. FadeOutInTask draws a texture overlay whose alpha follows fade fields shared through
 * GV.VARIABLE.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
	public class TaskManager
	{
		/// <summary>
		/// Returns false if any of the nine priorities is still -1; the static fields are assigned
		/// before the checks, so a failed call leaves them set anyway. A successful call raises
		/// numTask by 5: top, tail and the three built-in tasks.
		/// </summary>
		public static bool SetSystemPrioAndInit(InitTaskParam param)
		{
			SYSTEM_TOP = param.SYSTEM_TOP;
			SYSTEM_MUSIC = param.SYSTEM_MUSIC;
			SYSTEM_RENDER3D = param.SYSTEM_RENDER3D;
			SYSTEM_RENDER2D = param.SYSTEM_RENDER2D;
			SYSTEM_LOGO = param.SYSTEM_LOGO;
			SYSTEM_MESSAGEBOX = param.SYSTEM_MESSAGEBOX;
			SYSTEM_FADEOUTIN = param.SYSTEM_FADEOUTIN;
			SYSTEM_CURSOLDRAW = param.SYSTEM_CURSOLDRAW;
			SYSTEM_TAIL = param.SYSTEM_TAIL;

			if(SYSTEM_TOP == -1)
				return false;
			if(SYSTEM_MUSIC == -1)
				return false;
			if(SYSTEM_RENDER3D == -1)
				return false;
			if(SYSTEM_RENDER2D == -1)
				return false;
			if(SYSTEM_LOGO == -1)
				return false;
			if(SYSTEM_MESSAGEBOX == -1)
				return false;
			if(SYSTEM_FADEOUTIN == -1)
				return false;
			if(SYSTEM_CURSOLDRAW == -1)
				return false;
			if(SYSTEM_TAIL == -1)
				return false;

			TopTask = new Jalvirix.TopTask();
			TopTask.Type = Jalvirix.TaskType.SYSTEM;
			TopTask.State = Jalvirix.TaskState.SYSTEM;
			TopTask.Prio = SYSTEM_TOP;
			TopTask.PrevTask = null;
			numTask++;
			
			TailTask = new Jalvirix.TailTask();
			TailTask.Type = Jalvirix.TaskType.SYSTEM;
			TailTask.State = Jalvirix.TaskState.SYSTEM;
			TailTask.Prio = SYSTEM_TAIL;
			TailTask.PrevTask = TopTask;
			TailTask.NextTask = null;
			TopTask.NextTask = TailTask;
			numTask++;

			//タスクを作る
			Jalvirix.Render2DTask task_2 = new Jalvirix.Render2DTask();
			Add(task_2, Jalvirix.TaskType.SYSTEM, SYSTEM_RENDER2D);

			Jalvirix.MusicTask task_3 = new Jalvirix.MusicTask();
			Add(task_3, Jalvirix.TaskType.SYSTEM, SYSTEM_MUSIC);

			Jalvirix.FadeOutInTask task_5 = new Jalvirix.FadeOutInTask();
			Add(task_5, Jalvirix.TaskType.SYSTEM, SYSTEM_FADEOUTIN);

			return true;
		}

		/// <summary>
		/// Walks from the top to the first task whose Prio is strictly greater and inserts before
		/// it, so tasks of equal priority keep the order they were added in. prio must be at least
		/// the top's and below the tail's, since inserting before the top would need a previous
		/// task. Example: with top 0, a task at 50 and tail 100, a new task at 50 lands between the
		/// old 50 and the tail.
		/// </summary>
		public static void Add(Task task,TaskType type,int prio)
		{
			Task TaskPos = TopTask;

			// New tasks start OFF and are not run by Loop until they have been switched ON.
			task.State = Jalvirix.TaskState.OFF;
			task.Type = type;
			task.Prio = prio;

			//優先度で判断
			while(TaskPos != null)
			{
				if(TaskPos.Prio > prio)
				{
					task.PrevTask = TaskPos.PrevTask;
					task.NextTask = TaskPos;
					TaskPos.PrevTask.NextTask = task;
					TaskPos.PrevTask = task;
					break;
				}
				TaskPos = TaskPos.NextTask;
			}
			numTask++;
		}

		public static void Loop()
		{
			Task TaskPos = TopTask;
			Task temp;

			//TaskLoop
			while(TaskPos != null)
			{
				// SYSTEM is the state of the top and tail tasks, so they run every frame and are
				// never marked by the kill methods, which only mark ON tasks.
				if(TaskPos.State == TaskState.ON || TaskPos.State == TaskState.SYSTEM)
					TaskPos.Proc();
				TaskPos = TaskPos.NextTask;
			}

			RenderTextureLoop();

			//Task生成
			TaskPos = TopTask;
			// This pass comes after all Proc calls, so a task added during another task's Proc
			// waits until the next Loop before it runs.
			while(TaskPos != null)
			{
				if(TaskPos.State == TaskState.OFF)
					TaskPos.State = TaskState.ON;
				TaskPos = TaskPos.NextTask;
			}

			//タスク殺しとdelete
			TaskPos = TopTask;
			while(TaskPos != null)
			{
				// The next link is read before unlinking. Killed tasks were ON when marked, so
				// they are never the top or tail and both neighbours exist for the two link
				// updates.
				temp = TaskPos.NextTask;
				if(TaskPos.State == TaskState.KILL)
				{
					numTask--;
					TaskPos.State = TaskState.OFF;
					TaskPos.PrevTask.NextTask = TaskPos.NextTask;
					TaskPos.NextTask.PrevTask = TaskPos.PrevTask;

					TaskPos.End();
					TaskPos = null;
				}
				TaskPos = temp;
			}
		}

		public static void RenderTextureLoop()
		{
			// The device's current render target and depth-stencil surface are fetched here; the
			// render target is set back at the end and both fetched Surface objects are then
			// disposed.
			Viewport ViewPort = GV.VARIABLE.GraphicDevice.Viewport;
			Surface IOldBuffer = GV.VARIABLE.GraphicDevice.DepthStencilSurface;
			Surface OldBuffer = GV.VARIABLE.GraphicDevice.GetRenderTarget(0);
			Microsoft.DirectX.Matrix matrix = GV.VARIABLE.GraphicDevice.Transform.Projection;

			for(Task task_Render3D = TopTask;task_Render3D != null;task_Render3D = task_Render3D.NextTask)
			{
			}

			GV.VARIABLE.GraphicDevice.SetRenderTarget(0, OldBuffer);
			IOldBuffer.Dispose();
			OldBuffer.Dispose();
		}

		/// <summary>
		/// Marks only tasks that are already ON; tasks still OFF from Add calls in this frame are
		/// left alone, and removal happens in Loop's last pass.
		/// </summary>
		public static void PrioKill(int prio)
		{
			Task TaskPos = TopTask;

			while(TaskPos != null)
			{
				if(TaskPos.State == TaskState.ON)
				{
					if(TaskPos.Prio == prio)
						TaskPos.State = TaskState.KILL;
				}
				TaskPos = TaskPos.NextTask;
			}
		}

		public static void TypeKill(TaskType type)
		{
			Task TaskPos = TopTask;

			while(TaskPos != null)
			{
				if(TaskPos.State == TaskState.ON)
				{
					if(TaskPos.Type == type)
						TaskPos.State = TaskState.KILL;
				}
				TaskPos = TaskPos.NextTask;
			}
		}

		public static void TargetKill(Task task)
		{
			if(task.State == TaskState.ON)
				task.State = TaskState.KILL;
		}

		public static void PrioKillAllGameTask()
		{
			Task TaskPos = TopTask;

			while(TaskPos != null)
			{
				if(TaskPos.State == TaskState.ON)
				{
					if(TaskPos.Type == TaskType.GAMEPARTS)
						TaskPos.State = TaskState.KILL;
				}
				TaskPos = TaskPos.NextTask;
			}
		}

		public static void AllTaskKillAndDelete()
		{
			Task TaskPos = TopTask,temp;

			while(TaskPos != null)
			{
				temp = TaskPos.NextTask;

				TaskPos.End();
				TaskPos = null;
				TaskPos = temp;
			}
		}

		static Task TopTask = null;
		static Task TailTask = null;
		public static int numTask = 0;

		static int SYSTEM_TOP = -1;
		static int SYSTEM_MUSIC = -1;
		static int SYSTEM_RENDER3D = -1;
		static int SYSTEM_RENDER2D = -1;
		static int SYSTEM_LOGO = -1;
		static int SYSTEM_MESSAGEBOX = -1;
		static int SYSTEM_FADEOUTIN = -1;
		static int SYSTEM_CURSOLDRAW = -1;
		static int SYSTEM_TAIL = -1;
	}

	public class TopTask:Task
	{
		public TopTask()
		{
			MainFunc = new taskMainFunc[1];
			MainFunc[0] = new taskMainFunc(this.Proc_0);
		}

		public void Proc_0()
		{
			// Time and input are updated before the clear, so every later task in the frame sees
			// this frame's input.
			GV.P_System.CalcTime();
			GV.P_Input.CheckInput();

			GV.VARIABLE.GraphicDevice.Clear(Microsoft.DirectX.Direct3D.ClearFlags.Target | Microsoft.DirectX.Direct3D.ClearFlags.ZBuffer, System.Drawing.Color.White, 1.0F, 0);
			GV.VARIABLE.GraphicDevice.BeginScene();
		}
	}

	public class TailTask:Task
	{
		TextDraw Message;

		public TailTask()
		{
			MainFunc = new taskMainFunc[1];
			MainFunc[0] = new Jalvirix.taskMainFunc(this.Proc_0);

			Message = new TextDraw(false, 12, System.Drawing.Color.Red, 0, 0, 150, false);
		}

		public void Proc_0()
		{
			Message.SetMessage(GV.P_FontAndText.GetDebugMessage(), false);
			Message.Draw();

			GV.VARIABLE.GraphicDevice.EndScene();
			GV.VARIABLE.GraphicDevice.Present();
		}
	}

	public class Render2DTask:Task
	{
		public override void Proc()
		{
			// Clears only the depth buffer to 1.0, so anything drawn after this task is not hidden
			// by depth values written earlier in the frame.
			GV.VARIABLE.GraphicDevice.Clear(Microsoft.DirectX.Direct3D.ClearFlags.ZBuffer, System.Drawing.Color.White, 1.0F, 0);
		}
	}

	public class FadeOutInTask:Task
	{

		private float BaseAlpha = 0;
		private float CurrentAlpha = 0;
		private Tex2D WhiteTex = null;

		public FadeOutInTask()
		{
			MainFunc = new taskMainFunc[1];
			MainFunc[0] = new taskMainFunc(this.Normal_0);
			WhiteTex = new Tex2D(0, 1, 0, 0, 1024, 1024);
			WhiteTex.SetTexUV(0, 1023, 0, 1, 1);
		}

		public void Normal_0()
		{
			// Status 2, set when a fade reaches its end, lasts one frame and is then reset to -1,
			// which neither branch below changes, so alpha stays where it is.
			if(GV.VARIABLE.FadeInOutStatus == 2)
				GV.VARIABLE.FadeInOutStatus = -1;

			// A FadeInOutAlpha other than -1 seeds the alpha once and is reset so it is not read
			// again.
			if(GV.VARIABLE.FadeInOutAlpha != -1)
			{
				this.CurrentAlpha = GV.VARIABLE.FadeInOutAlpha;
				this.BaseAlpha = GV.VARIABLE.FadeInOutAlpha;
				GV.VARIABLE.FadeInOutAlpha = -1;
			}

			if(GV.VARIABLE.FadeInOutStatus == 1)
			{
				// Status 1 lowers alpha by 500 per unit of delta time, clamped at 0; with a delta
				// of 0.016 each frame removes 8, so 255 reaches 0 in 32 frames. Status 0 raises it
				// the same way up to 255.
				this.CurrentAlpha -= (float)GV.P_System.GetDeltaTime(false) * 500;
				if(this.CurrentAlpha < 0)
				{
					this.CurrentAlpha = 0;
					GV.VARIABLE.FadeInOutStatus = 2;
				}
			}
			else
				if(GV.VARIABLE.FadeInOutStatus == 0)
				{
					this.CurrentAlpha += (float)GV.P_System.GetDeltaTime(false) * 500;
					if(this.CurrentAlpha > 255)
					{
						this.CurrentAlpha = 255;
						GV.VARIABLE.FadeInOutStatus = 2;
					}
				}
			this.BaseAlpha = (int)this.CurrentAlpha;
			this.Draw();
		}

		public void Draw()
		{
			this.WhiteTex.ChangeAlpha((int)this.CurrentAlpha);
			this.WhiteTex.Draw();
		}
	}

	public class InitTaskParam
	{
		public InitTaskParam(int top, int music, int rend3d, int script_3d, int rend2d, int script_2d, int logo, int messagebox, int fadeoutin, int cursoldraw, int tail)
		{
			this.SYSTEM_TOP = top;
			this.SYSTEM_MUSIC = music;
			this.SYSTEM_RENDER3D = rend3d;
			this.SYSTEM_SCRIPT_3D = script_3d;
			this.SYSTEM_RENDER2D = rend2d;
			this.SYSTEM_2DINTERFACE = script_2d;
			this.SYSTEM_LOGO = logo;
			this.SYSTEM_MESSAGEBOX = messagebox;
			this.SYSTEM_FADEOUTIN = fadeoutin;
			this.SYSTEM_CURSOLDRAW = cursoldraw;
			this.SYSTEM_TAIL = tail;
		}


		public int SYSTEM_TOP = -1;
		public int SYSTEM_MUSIC = -1;
		public int SYSTEM_RENDER3D = -1;
		public int SYSTEM_SCRIPT_3D = -1;
		public int SYSTEM_RENDER2D = -1;
		public int SYSTEM_2DINTERFACE = -1;
		public int SYSTEM_LOGO = -1;
		public int SYSTEM_MESSAGEBOX = -1;
		public int SYSTEM_FADEOUTIN = -1;
		public int SYSTEM_CURSOLDRAW = -1;
		public int SYSTEM_TAIL = -1;
	}
}
