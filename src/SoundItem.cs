/*
 * A sound description read from JSON: the private fields carry the JSON properties and the
 * serializer ignores the public read-only properties, so each value appears only once.
 */
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;

public class SoundItem
{
	[JsonProperty]
	private string _soundId = string.Empty;

	[JsonProperty]
	private float _volume = 1f;

	[JsonProperty]
	private string _clipResourcesPath;

	[JsonProperty]
	private List<LevelId> _scenes = new List<LevelId>();

	[JsonIgnore]
	public string SoundId { get { return _soundId; } }

	[JsonIgnore]
	public float Volume { get { return _volume; } }

	[JsonIgnore]
	public string ClipResourcesPath { get { return _clipResourcesPath; } }

	[JsonIgnore]
	public List<LevelId> Scenes { get { return _scenes; } }

	/// <summary>
	/// Defaults match the other constructor: volume 1, empty path and empty scene list, here with
	/// an empty id.
	/// </summary>
	public SoundItem()
	{
		_soundId = string.Empty;
		_clipResourcesPath = string.Empty;
		_volume = 1f;
		_scenes = new List<LevelId>();
	}

	public SoundItem(string soundId)
	{
		_soundId = soundId;
		_clipResourcesPath = string.Empty;
		_volume = 1f;
		_scenes = new List<LevelId>();
	}
}
