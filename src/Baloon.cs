/*
 * A tappable balloon: setting Color both stores the value and tints the sprite, and a tap is
 * handed to the injected emitter, which decides whether it pops.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

/// <summary>
/// Объект для взаимодействия пользователем.
/// </summary>
public class Baloon : AbstractButton
{
	[Inject]private BaloonEmitter _baloonEmitter;

	[SerializeField]private tk2dSprite _sprite;

	private Color _color;

	public Color Color
	{
		get
		{
			return _color;
		}

		set
		{
			_color = value;
			_sprite.color = value;
		}
	}

	protected override void ButtonAction()
	{
		_baloonEmitter.ClickOnBaloon(this);
	}
}
