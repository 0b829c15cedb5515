/*
 * Shared banner lifecycle: it keeps the current position and size, decides per scene whether to
 * show, and asks OrderedViewsManager for display, which calls back OnVisibilityChanged before the
 * subclass shows or hides the native ad. A fading screen hides the banner and refreshes it for the
 * new scene. OverrideSettings stores one-shot overrides that the next RefreshForCurrentScene uses
 * and then clears.
 */
using UnityEngine;

namespace OBTAVEL.ADS.Core
{
	public abstract class BaseBannerLifecycle : IFadeCallbackReceiver, IOrderedView
	{
		protected AdPosition next_show_pos = AdPosition.Auto;
		/// <summary>
		/// 0 means no override, 1 forces showing and -1 forces hiding on the next scene refresh.
		/// </summary>
		protected int allow_next_show;
		protected AdSize next_show_size;
		
		private bool visible_now;
		private bool should_visible;

		private AdPosition position;
		private AdSize size;

		protected BaseBannerLifecycle()
		{
			// These virtual calls reach the subclass overrides before the subclass constructor
			// body runs, so those overrides must not rely on subclass state.
			position = GetPositionOnScene(string.Empty);
			size     = GetSizeOnScene(string.Empty);
			
			if (Application.isEditor)
				NextFrameCall.Add(RefreshForCurrentScene);
		}

		public void OverrideSettings(bool? visible = null, AdPosition pos = AdPosition.Auto, AdSize size = new AdSize())
		{
			allow_next_show = !visible.HasValue ? 0 : visible.Value ? 1 : -1;
			next_show_pos   = pos;
			next_show_size  = size;
		}
		
		void IFadeCallbackReceiver.OnScreenBecameFullyVisible()
		{
			RefreshForCurrentScene();
		}

		void IFadeCallbackReceiver.OnScreenBeganToGetDark()
		{
			Hide();
		}

		public virtual bool Refresh(AdPosition ad_pos, AdSize ad_size)
		{
			bool changed = false;
			
			if (ad_pos != AdPosition.Auto)
			{
				position = ad_pos;
				changed = true;
			}

			// A default AdSize or AdPosition.Auto keeps the current value; the result is true only
			// if something changed and ads are enabled.
			if (ad_size != new AdSize())
			{
				size = ad_size;
				changed = true;
			}

			return changed && ManagerGoogle.IsAdmobEnabled();
		}

		public void RefreshForCurrentScene()
		{
			if (Application.isEditor || Application.isMobilePlatform)
			{
				var scene_name = OBTAVEL.SceneManagement.SceneLoaderBase.GetCurrentSceneName();
				var needs_show = IsVisible(scene_name);
				
				if (needs_show)
				{
					var pos  = GetPosition(scene_name);
					var size = GetSize(scene_name);
					
					Refresh(pos, size);
					Show();
				}
				else
				{
					Hide();
				}
			}

			// Clears the overrides on every platform, so they apply to one refresh only.
			OverrideSettings();
		}

		public void Show()
		{
			if (ManagerGoogle.IsAdmobEnabled())
			{
				should_visible = true;
				
				// Only a request: the native ad appears once OrderedViewsManager reports this view
				// visible.
				OrderedViewsManager.AddView(this, GetVisibleOrder());
			}
		}

		public void Hide()
		{
			should_visible = false;
			visible_now    = false;
			
			OrderedViewsManager.RemoveView(this);
			
			InternalHide();
		}
		
		public bool IsVisible()
		{
			return visible_now;
		}

		public bool IsVisible(string scene_name)
		{
			if (allow_next_show != 0)
				return allow_next_show > 0;

			// The initial scene never shows a banner unless an override allows it.
			if (scene_name == "InitScene")
				return false;
			
			return IsVisibleOnScene(scene_name);
		}
		
		public virtual int GetVisibleOrder()
		{
			return int.MinValue;
		}

		void IOrderedView.OnVisibilityChanged(bool visible)
		{
			// Ignored while no show is requested, so a late visibility callback after Hide cannot
			// bring the banner back.
			if (!should_visible || visible == visible_now)
				return;

			visible_now = visible;

			if (visible)
			{
				InternalShow();
			}
			else
			{
				InternalHide();
			}
		}

		internal abstract void InternalShow();
		internal abstract void InternalHide();

		public AdPosition GetPosition()
		{
			return position;
		}

		public AdPosition GetPosition(string scene_name)
		{
			return next_show_pos == AdPosition.Auto ? GetPositionOnScene(scene_name) : next_show_pos;
		}

		protected abstract bool IsVisibleOnScene(string scene_name);

		protected virtual AdPosition GetPositionOnScene(string scene_name)
		{
			return AdPosition.BOTTOM_CENTER;
		}

		public AdSize GetSize()
		{
			return size;
		}

		public AdSize GetSize(string scene_name)
		{
			return next_show_size == new AdSize() ? GetSizeOnScene(scene_name) : next_show_size;
		}

		protected abstract AdSize GetSizeOnScene(string scene_name);

		public sealed override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			// Equality is by concrete type, so any two instances of the same subclass compare
			// equal.
			return obj is BaseBannerLifecycle && GetType() == obj.GetType();
		}
		
		public sealed override int GetHashCode()
		{
			return GetType().GetHashCode();
		}
	}
}
