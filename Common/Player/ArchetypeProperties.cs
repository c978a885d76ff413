using System;
using System.Collections.Generic;
using Garnorex.Photon.UnityHash;

namespace Toram.Common.Player
{
    /// <summary>
    /// The player's appearance: sex and height (0, 1 or 2); the eyes (top three bits the texture,
    /// low nibble the colour), face, skin (upper nibble the texture, lower the colour) and hair
    /// colour (top two bits the texture, low six the colour); the hair pieces; the body top and
    /// bottom, the body custom bits (BodyCustomType; 16 and 32 take the option and the decoration
    /// from the avatar accessories); the weapons, option and decoration, each with its colour.
    /// </summary>
    public class ArchetypeProperties : UnityHashBase
    {
        public byte Sex { get; set; }
        public byte Height { get; set; }
        public byte Eyes { get; set; }
        public int Face { get; set; }
        public int Skin { get; set; }
        public int HairColor { get; set; }
        public int FrontHair { get; set; }
        public int BackHair { get; set; }
        public int TailHair { get; set; }
        public int BodyTop { get; set; }
        public int BodyTopColor { get; set; }
        public int BodyBottom { get; set; }
        public int BodyBottomColor { get; set; }
        public int BodyCustom { get; set; }
        public int Weapon { get; set; }
        public int WeaponColor { get; set; }
        public int SubWeapon { get; set; }
        public int SubWeaponColor { get; set; }
        public int Option { get; set; }
        public int OptionColor { get; set; }
        public int Deco { get; set; }
        public int DecoColor { get; set; }

        /// <summary>Where a player seen in the field stands (x, y, z); the field sets it, not the record.</summary>
        public float[] Position { get; set; }

        public ArchetypeProperties()
        {
        }

        public ArchetypeProperties(ArchetypeProperties source) : this(source.GetValue())
        {
        }

        public ArchetypeProperties(Dictionary<object, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return 0; } }

        public override bool SetValue(Dictionary<object, object> parameters)
        {
            try
            {
                Sex = Convert.ToByte(parameters[(byte)0]);
                Height = Convert.ToByte(parameters[(byte)1]);
                Eyes = Convert.ToByte(parameters[(byte)2]);
                Face = Convert.ToInt32(parameters[(byte)3]);
                Skin = Convert.ToInt32(parameters[(byte)4]);
                HairColor = Convert.ToInt32(parameters[(byte)5]);
                FrontHair = Convert.ToInt32(parameters[(byte)6]);
                BackHair = Convert.ToInt32(parameters[(byte)7]);
                TailHair = Convert.ToInt32(parameters[(byte)8]);
                BodyTop = Convert.ToInt32(parameters[(byte)9]);
                BodyTopColor = Convert.ToInt32(parameters[(byte)10]);
                BodyBottom = Convert.ToInt32(parameters[(byte)11]);
                BodyBottomColor = Convert.ToInt32(parameters[(byte)12]);
                BodyCustom = Convert.ToInt32(parameters[(byte)13]);
                Weapon = Convert.ToInt32(parameters[(byte)14]);
                WeaponColor = Convert.ToInt32(parameters[(byte)15]);
                SubWeapon = Convert.ToInt32(parameters[(byte)16]);
                SubWeaponColor = Convert.ToInt32(parameters[(byte)17]);
                Option = Convert.ToInt32(parameters[(byte)18]);
                OptionColor = Convert.ToInt32(parameters[(byte)19]);
                Deco = Convert.ToInt32(parameters[(byte)20]);
                DecoColor = Convert.ToInt32(parameters[(byte)21]);
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("ArchetypeProperties: " + e.Message);
                return false;
            }
        }

        public override Dictionary<object, object> GetValue()
        {
            return new Dictionary<object, object>
            {
                { (byte)0, Sex }, { (byte)1, Height }, { (byte)2, Eyes }, { (byte)3, Face }, { (byte)4, Skin }, { (byte)5, HairColor },
                { (byte)6, FrontHair }, { (byte)7, BackHair }, { (byte)8, TailHair }, { (byte)9, BodyTop }, { (byte)10, BodyTopColor },
                { (byte)11, BodyBottom }, { (byte)12, BodyBottomColor }, { (byte)13, BodyCustom }, { (byte)14, Weapon },
                { (byte)15, WeaponColor }, { (byte)16, SubWeapon }, { (byte)17, SubWeaponColor }, { (byte)18, Option },
                { (byte)19, OptionColor }, { (byte)20, Deco }, { (byte)21, DecoColor },
            };
        }
    }
}
