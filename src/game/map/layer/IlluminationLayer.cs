/*
 * Turns each non-empty cell of a light layer into a light object under the layer container, driven
 * by properties of the tileset that owns the cell's sprite number. Draw first discards the
 * previous container. For each cell it then resolves the tileset and local sprite number through
 * SpriteMapHelper and reads the shared flickering, range, intensity, color and z values. A "2d"
 * type builds a quad whose material receives textures and shader factors. "point" and "spot" types
 * clone a template holding a Light and copy range, intensity and color onto it. A positive
 * flickering value adds a flicker component to either kind.
 */
using System.Collections.Generic;
using System.Globalization;
using Assets.game.component.light;
using Assets.game.description.map;
using Assets.game.util;
using TalteRel.common;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.map.layer
{
	public class IlluminationLayer : LayerBase
	{
		/// <summary>
		/// Both templates are loaded once, when the class is first used, and then cloned for every
		/// light cell.
		/// </summary>
		private static readonly GameObject pointLightTmpl = Resources.Load<GameObject>("prefab/service/PointLight");
		private static readonly GameObject spotLightTmpl = Resources.Load<GameObject>("prefab/service/SpotLight");
		private readonly List<TileSetStruct> tileSetStructs;

		public IlluminationLayer(LayerData layerData, List<TileSetStruct> tileSetStructs, float sprSizeX, float sprSizeY)
			: base(layerData, sprSizeX, sprSizeY)
		{
			this.tileSetStructs = tileSetStructs;
		}

		public override void Draw(GameObject parent, int roomY)
		{
			ClearObjects();
			CreateContainer(parent, null);
			
			for (var y = 0; y < layerData.height; y++)
			{
				for (var x = 0; x < layerData.width; x++)
				{
					// Cells are stored row by row, so with width 10 the cell at column 3, row 2 is
					// index 23; zero marks an empty cell.
					var sprNum = layerData.data[y*layerData.width + x];
					if (sprNum == 0) continue;

					var spriteSetStruct = SpriteMapHelper.FindSpriteSetStruct(sprNum, tileSetStructs);
					var tileSetData = spriteSetStruct.value1.tileSet;
					// Tile properties are keyed by the sprite number local to its tileset, as
					// text, not by the global cell value.
					var pureSprNum = spriteSetStruct.value2.ToString();
					tileSetData.TryGetProp(pureSprNum, "flickering", out float flickering);
					tileSetData.TryGetProp(pureSprNum, "flickering_time", out float flickeringTime);
					tileSetData.TryGetProp(pureSprNum, "range", out float range);
					tileSetData.TryGetProp(pureSprNum, "intensity", out float intensity);

					// Without a color property the light color stays black.
					var color = Color.black;
					if (tileSetData.TryGetProp(pureSprNum, "color", out string rgb))
					{
						color = ColorUtils.GetColor32A(rgb);
					}

					var lightType = tileSetData.GetPropValue<string>(pureSprNum, "type");

					GameObject light = null;
					var rotation = Vector3.zero;
					// 3D lights sit at z -1 unless the tile gives a z; the 2D quad ignores this
					// and always uses -0.5.
					var z = -1f;

					if (tileSetData.ExistPropValue(pureSprNum, "z"))
					{
						z = tileSetData.GetPropValue<float>(pureSprNum, "z");
					}

					if (lightType == "2d")
					{
						var quad = Object.Instantiate<GameObject>(Resources.Load<GameObject>("prefab/service/Quad"));
						// In Unity, reading the renderer's material gives this quad its own
						// material instance, so the settings below affect only this quad.
						var quadMaterial = quad.GetComponent<MeshRenderer>().material;

						// Texture names are paths under texture/ in Resources; a missing or empty
						// name leaves the prefab's texture in place.
						tileSetData.TryGetProp(pureSprNum, "main_tex", out string mainTex);
						if (!string.IsNullOrEmpty(mainTex))
						{
							quadMaterial.SetTexture("_MainTex", Resources.Load<Texture2D>("texture/" + mainTex));
						}

						tileSetData.TryGetProp(pureSprNum, "particle_tex", out string particleTex);
						if (!string.IsNullOrEmpty(particleTex))
						{
							quadMaterial.SetTexture("_Particles", Resources.Load<Texture2D>("texture/" + particleTex));
						}

						tileSetData.TryGetProp(pureSprNum, "particle_tex_odd", out string particleTexOdd);
						if (!string.IsNullOrEmpty(particleTexOdd))
						{
							quadMaterial.SetTexture("_Particles2", Resources.Load<Texture2D>("texture/" + particleTexOdd));
						}

						quadMaterial.SetColor("_Color", color);

						// Each factor is set only when the tile defines it; otherwise the material
						// keeps its own value.
						if (tileSetData.TryGetProp(pureSprNum, "contrast_factor", out float contrastFactor))
						{
							quadMaterial.SetFloat("_ContrastFactor", contrastFactor);
						}

						if (tileSetData.TryGetProp(pureSprNum, "color_factor", out float colorFactor))
						{
							quadMaterial.SetFloat("_ColorFactor", colorFactor);
						}

						if (tileSetData.TryGetProp(pureSprNum, "intensity_factor", out float intensityFactor))
						{
							quadMaterial.SetFloat("_IntensityFactor", intensityFactor);
						}

						if (tileSetData.TryGetProp(pureSprNum, "particle_factor", out float particleFactor))
						{
							quadMaterial.SetFloat("_ParticleFactor", particleFactor);
						}

						tileSetData.TryGetProp(pureSprNum, "scale", out string scale);
						if (!string.IsNullOrEmpty(scale))
						{
							// Scale is three semicolon-separated numbers parsed with invariant
							// culture, so "2;1.5;1" gives (2, 1.5, 1) whatever the system locale;
							// fewer than three parts throws.
							var parts = scale.Split(';');
							quad.transform.localScale = new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
						}

						quad.transform.SetParent(layerGroup.transform);
						// With tile size 0.5, the cell at column 4, row 2 is placed at (2, -1).
						quad.transform.localPosition = new Vector3(GetX(x), GetY(y), -0.5f);

						if (flickering > 0)
						{
							var flickeringLight = quad.AddComponent<FlickeringLight2D>();
							flickeringLight.flickeringPower = flickering;
							// A zero flickering time keeps the component's own default time.
							if (!Mathf.Approximately(flickeringTime, 0))
							{
								flickeringLight.flickeringTime = flickeringTime;
							}
						}
					}
					else
					{
						Light l = null;
						if (lightType == "point")
						{
							light = Object.Instantiate<GameObject>(pointLightTmpl);
							l = light.GetComponent<Light>();

						}
						else if (lightType == "spot")
						{
							light = Object.Instantiate<GameObject>(spotLightTmpl);
							l = light.GetComponent<Light>();

							// Only spot lights read a rotation, in the same x;y;z form, as Euler
							// degrees; point lights keep zero rotation.
							tileSetData.TryGetProp(pureSprNum, "rotation", out string sRot);
							if (!string.IsNullOrEmpty(sRot))
							{
								var p = sRot.Split(';');
								rotation = new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture));
							}

							tileSetData.TryGetProp(pureSprNum, "cookie", out string cookie);
							if (!string.IsNullOrEmpty(cookie))
							{
								l.cookie = Resources.Load<Texture2D>("texture/cookie/" + cookie);
							}

							// Cookie size defaults to 1 and spot angle to 10 degrees when the tile
							// gives no value.
							var cookieSize = 1f;
							if (tileSetData.ExistPropValue(pureSprNum, "cookie_size"))
							{
								cookieSize = tileSetData.GetPropValue<float>(pureSprNum, "cookie_size");
							}
							l.cookieSize = cookieSize;

							var spotAngle = 10f;
							if (tileSetData.ExistPropValue(pureSprNum, "spot_angle"))
							{
								spotAngle = tileSetData.GetPropValue<float>(pureSprNum, "spot_angle");
							}
							l.spotAngle = spotAngle;
						}

						l.range = range;
						l.intensity = intensity;
						l.color = color;

						light.transform.SetParent(layerGroup.transform);
						// The rotation is applied in world space after parenting.
						light.transform.rotation = Quaternion.Euler(rotation);
						light.transform.localPosition = new Vector3(GetX(x), GetY(y), z);

						if (flickering > 0)
						{
							// The 3D flicker component receives only the power; no flickering time
							// is passed to it.
							var flickeringLight = light.AddComponent<FlickeringLight>();
							flickeringLight.flickeringPower = flickering;
						}
					}

				}
			}
		}
	}
}
