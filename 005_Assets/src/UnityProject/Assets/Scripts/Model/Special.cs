/*
 * Holds a hero ability's serializable settings and works out level-scaled numbers from them. A
 * parameter's value is its base value times each matching levelIncrease entry raised to the
 * current level. Mana cost grows linearly with level, by a coefficient chosen by ability type.
 * Display text is looked up in Language with keys built from the ability name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using Obravel.Logger;
using Common;

[Serializable]
public class Special {

	[Serializable]        
	public class Param {
		public string name;
		public float value;

		public SpecialParameterType _type;
		/// <summary>
		/// Parses name into the enum on first read and caches it in _type. None marks "not parsed
		/// yet", so a name that parses to None is parsed again on each read.
		/// </summary>
		public SpecialParameterType Id{
			get{
				if(_type == SpecialParameterType.None){
					try{
						_type = (SpecialParameterType)Enum.Parse(typeof(SpecialParameterType), name);
					} catch (InvalidCastException e){
						Log.e("InvalidCastException {0}",e.Message );
					}
				}
				return _type;
			}
		}
	}

	public SpecialID _id;

	public string name;
	public Common.Types.AbilityType type;
	public string spriteNamePrefix;
	public int level = 1;
	public float manaCost = 30;
	public float cooldown = 1;

	public List<Param> parameters = new List<Param>();
    public List<Param> levelIncrease = new List<Param>();

	public Special(string name, float manaCost){
		this.name = name;
		this.manaCost = manaCost;
	}

	public string title{
		get{
			return Language.Get(string.Format("Hero:Ability.{0}.Title", name));
		}
	}

	public string description{
		get{
			return Language.Get(string.Format("Hero:Ability.{0}.Description", name));
		}
	}

    public string effectFormat{
        get{
            return Language.Get(string.Format("Hero:Ability.{0}.EffectFormat", name));
        }
    }

	public SpecialID Id{
		get{
			if(_id == SpecialID.None){
				try{
					_id = Special.ToEnum(name);
				} catch (InvalidCastException e){
					Log.e("InvalidCastException {0}",e.Message );
				}
			}
			return _id;
		}
	}

    /// <summary>
    /// Scales the value the same way as the indexer, then rounds to the nearest integer and formats
    /// it with the invariant culture, e.g. 12.1 gives "12".
    /// </summary>
    public string ValueToString(Param param){
        float leveledValue = param.value;
        foreach(var increase in this.levelIncrease){
            if(increase.Id == param.Id){
                leveledValue *= Mathf.Pow(increase.value, this.level);
            }
        }
        return Mathf.RoundToInt(leveledValue).ToString(CultureInfo.InvariantCulture);
    }

	public static SpecialID ToEnum(string s){
		return (SpecialID)Enum.Parse (typeof(SpecialID), s);
	}

	public override string ToString(){
		return name;
	}

    public static float ManaCoefByAbilityType(Common.Types.AbilityType type){
        switch(type){
        case Common.Types.AbilityType.Directional:
            return 0.09f;
        case Common.Types.AbilityType.Escape:
            return 0.07f;
        case Common.Types.AbilityType.Buff:
        default:
            return 0.02f;
        }
    }

    /// <summary>
    /// Level 1 returns the base cost; e.g. base 30, level 3, Directional gives 30 * (1 + 2 * 0.09)
    /// = 35.4.
    /// </summary>
    public float ManaCost{
        get {
            return this.manaCost * (1 + ((this.level - 1) * ManaCoefByAbilityType(this.type)));
        }
    }

    public bool HasParam(SpecialParameterType key){
        return this.parameters.Exists(param => param.Id == key);
    }

    /// <summary>
    /// The exponent is the level itself, so level 1 already applies one multiplier: base 10,
    /// increase 1.1, level 2 gives 10 * 1.21 = 12.1. A missing parameter logs a warning and yields
    /// 0, and HasParam tells that apart from a real 0.
    /// </summary>
    public float this[SpecialParameterType key]{
        get{
            var param = this.parameters.Find(p => p.Id == key);
            if(param != null){
                var leveledValue = param.value;
                foreach(var increase in this.levelIncrease){
                    if(increase.Id == key){
                        leveledValue *= Mathf.Pow(increase.value, this.level);
                    }
                }
                return leveledValue;
            }
            Log.w("Special {0} param {1} not found", this, key);
            return 0;
        }
    }
}
