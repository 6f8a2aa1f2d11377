using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Assets.BelnoFen.GameEngine.Common.Xml.XmlDataObjects.Resources;

namespace Assets.BelnoFen.Scripts.Xml.Sounds
{
    /// <summary>
    /// A sounds list file: one Sound element per value of TSound, named by the value's name.
    /// </summary>
    [XmlRoot("Sounds")]
    public class XmlSoundsList<TSound> : IXmlSoundsList
        where TSound : struct
    {
        [XmlElement("Sound")]
        public XmlSoundResource[] Sounds { get; set; }

        public Dictionary<int, XmlSoundResource> GetGenericDictionary()
        {
            return this.Sounds.ToDictionary(sound => Convert.ToInt32(Enum.Parse(typeof(TSound), sound.Id)));
        }
    }
}
