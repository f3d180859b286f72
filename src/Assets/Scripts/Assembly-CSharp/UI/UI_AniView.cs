/*
 * Base for views that animate their opening and closing. Awake caches the Animator and the "UI"
 * child, and InitData marks the view ready. TryShow proceeds only once both have run: it activates
 * the object, then either waits 0.2 s on a coroutine or calls AfterShow at once. TryHide runs
 * BeforeHide, may fire the "close" trigger and wait 0.2 s, and AfterHide deactivates the object.
 * Subclasses shape this flow through the JudgeShow, BeforeShow, AfterShow, BeforeHide and
 * AfterHide hooks.
 */
using System.Collections;
using UnityEngine;

namespace melbeVo
{
	/// <summary>
	/// 动画UI视图，所有带有打开关闭动画效果的视图的基类，不需要动画的直接继承ViewBasic
	/// </summary>
	public class UI_AniView : ViewBasic 
	{
		protected Transform _ui;
		private Animator _uiAnim;
		protected bool _awaked;
		protected bool _inited;


		/// <summary>
		/// Visibility is the object's own active flag, so a view under an inactive parent still
		/// counts as shown here.
		/// </summary>
		protected bool IsShow
		{
			get { return gameObject.activeSelf; }
		}


		protected override void GameAwake()
		{
			_uiAnim = transform.GetComponent<Animator>();
			_ui = transform.FindChild( "UI" );

			_awaked = true;
			DoGameAwake();
		}

		public override void InitData( IData data )
		{
			_inited = true;
		}

		protected override void GameStart()
		{
		}
		
		protected override void GameUpdate()
		{
		}

		protected override void GameOnDestroy()
		{
		}


		/// <summary>
		/// 主动加载的初始化
		/// </summary>
		protected virtual void DoGameAwake()
		{
		}


		/// <summary>
		/// 尝试显示
		/// </summary>
		protected void TryShow( bool withAnim = true , bool withAudio = true , bool force = false , int flag = 0 )
		{
			// force lets a call re-run the hooks and the sound on a view that is already active.
			if ( !force && IsShow )
				return;
			
			if ( !JudgeShow ( flag ) )
				return;
			
			if ( !BeforeShow( flag ) )
				return;
			
			if ( !IsShow )
				gameObject.SetActive( true );

			if ( withAudio )
				GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
			
			// Coroutines cannot start on an inactive object, hence the activeInHierarchy check;
			// without an Animator, AfterShow runs within this call.
			if ( withAnim && gameObject.activeInHierarchy && _uiAnim != null )
				StartCoroutine( IE_AniView_WaitShowFinish( flag ) );
			else
				AfterShow( flag );
		}

		/// <summary>
		/// 判断显示
		/// </summary>
		protected virtual bool JudgeShow( int flag )
		{
			if ( !_awaked || !_inited ) // 判断初始化
				return false;
			
			return true;
		}
		
		/// <summary>
		/// 预显示
		/// </summary>
		protected virtual bool BeforeShow( int flag )
		{
			return true;
		}

		/// <summary>
		/// 显示完成
		/// </summary>
		protected virtual void AfterShow( int flag )
		{
		}



		/// <summary>
		/// 尝试隐藏
		/// </summary>
		protected void TryHide( bool withAnim = true , bool force = false , int flag = 0 )
		{
			if ( !force && !IsShow )
				return;
			
			BeforeHide( flag );

			// Unlike TryShow, this also requires the Animator to be initialized before firing the
			// close trigger; in every fallback, AfterHide deactivates at once.
			if ( withAnim && gameObject.activeInHierarchy && _uiAnim != null && _uiAnim.isInitialized )
				StartCoroutine( IE_AniView_WaitHideFinish( flag ) );
			else
				AfterHide( flag );
		}
		
		/// <summary>
		/// 预隐藏
		/// </summary>
		protected virtual void BeforeHide( int flag )
		{
		}

		/// <summary>
		/// 隐藏完成
		/// </summary>
		protected virtual void AfterHide( int flag )
		{
			// Both hide paths end here, so an override must call this base for the view to
			// actually deactivate.
			if ( IsShow )
				gameObject.SetActive( false );
		}



		private IEnumerator IE_AniView_WaitHideFinish( int flag )
		{
			// 播放动画
			_uiAnim.SetTrigger( "close" );
			yield return new WaitForSeconds( 0.2f ); // 动画需待0.2秒以完整播放
			
			AfterHide( flag );
		}
		
		private IEnumerator IE_AniView_WaitShowFinish( int flag )
		{
			yield return new WaitForSeconds( 0.2f ); // 动画需待0.2秒以完整播放
			
			AfterShow( flag );
		}
	}
}
