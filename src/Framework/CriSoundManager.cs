/*
 * Keeps a reference count for each CRI cue sheet name so that several users can share one loaded
 * sheet. load reads a sheet only when its count goes from 0 to 1, and unload frees it only when
 * the count goes from 1 to 0. firstLoad asks the subclass for sheets to preload through
 * makeUpFirstLoadCueSheets and addFirstLoadCueSheet, then loads each one. Teardown releases those
 * preloads and then unloads any sheet that is still counted. The static helpers set volume and
 * mute per category by converting the category enum to int.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Framework.sound;

namespace Framework
{
    public class CriSoundManager<CategoryIDType> : SoundManagerBase
         where CategoryIDType : System.IConvertible
    {
        /// <summary>
        /// Kind and name of one cue sheet queued for preloading.
        /// </summary>
        private class LoadCueSheetInfo
        {
            public Framework.sound.eKind    e_kind_;
            public string                   cueSheetName_;

            public LoadCueSheetInfo(Framework.sound.eKind e_kind, string cueSheetName)
            {
                e_kind_ = e_kind;
                cueSheetName_ = cueSheetName;
            }
        }

        /// <summary>
        /// Maps each cue sheet name to its number of outstanding loads; the entry stays at 0 after
        /// the last unload or after a failed load.
        /// </summary>
        Dictionary<string, int> load_counter_dic_ = new Dictionary<string, int>();

        List<LoadCueSheetInfo> first_load_cueSheets = new List<LoadCueSheetInfo>();

        /// <summary>
        /// Root directory passed to CriAtomWrapper.LoadCueSheet; subclasses may override it.
        /// </summary>
        public virtual string SOUNDS_DIR { get { return CriAtomWrapper.DEFAULT_SOUDNS_DIR; } }

        public static void SetVolume(CategoryIDType e_category, float volume)
        {
            CriAtomWrapper.SetVolume(e_category.ToInt32(null), volume);
        }
        public static void SetMute(CategoryIDType e_category, bool mute)
        {
            CriAtomWrapper.SetMute(e_category.ToInt32(null), mute);
        }

        protected override void OnSingletonAwake()
        {
            base.OnSingletonAwake();
        }

        /// <summary>
        /// The preload list is released first, with one unload per entry. Any sheet that still has
        /// a nonzero count after that is unloaded once through CriAtomWrapper, whatever the count
        /// is.
        /// </summary>
        protected override void OnSingletonDestroy()
        {
            base.OnSingletonDestroy();

            foreach (LoadCueSheetInfo info in first_load_cueSheets)
            {
                unload(info.cueSheetName_);
            }

            foreach (string key in load_counter_dic_.Keys)
            {
                int load_count = 0;
                if (load_counter_dic_.TryGetValue(key, out load_count) && load_count != 0)
                {
                    CriAtomWrapper.UnloadCueSheet(key);
                }
            }
        }

        /// <summary>
        /// makeUpFirstLoadCueSheets runs first so the list is filled before the loop loads it.
        /// </summary>
        protected override void firstLoad()
        {
            base.firstLoad();

            makeUpFirstLoadCueSheets();

            foreach (LoadCueSheetInfo info in first_load_cueSheets)
            {
                load(info.e_kind_, info.cueSheetName_);
            }
        }

        /// <summary>
        /// Example: the first load of a sheet finds count 0, calls LoadCueSheet with the kind name
        /// lowercased as a subfolder (eKind.BGM gives "bgm") and stores 1. A second load only
        /// raises the count to 2. If LoadCueSheet fails, the method returns false and the count
        /// stays at 0.
        /// </summary>
        protected override bool load(Framework.sound.eKind e_kind, string cueSheetName)
        {
            if (!load_counter_dic_.ContainsKey(cueSheetName)) { load_counter_dic_.Add(cueSheetName, 0); }

            int load_count = -1;
            if (load_counter_dic_.TryGetValue(cueSheetName, out load_count))
            {
                if (load_count == 0)
                {
                    if (CriAtomWrapper.LoadCueSheet(SOUNDS_DIR, e_kind.ToString().ToLower(), cueSheetName) == true)
                    {
                        load_count++;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    load_count++;
                }
                load_counter_dic_[cueSheetName] = load_count;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Example: count 2 becomes 1 with no wrapper call, and count 1 becomes 0 and unloads the
        /// sheet. Unknown names and counts that are already 0 are ignored, so extra unloads never
        /// drive a count negative.
        /// </summary>
        protected override void unload(string cueSheetName)
        {
            int load_count = -1;
            if (load_counter_dic_.TryGetValue(cueSheetName, out load_count))
            {
                if (load_count == 0)
                {
                    return;
                }
                else
                {
                    load_count--;
                    if (load_count == 0)
                    {
                        CriAtomWrapper.UnloadCueSheet(cueSheetName);
                    }
                    else { }
                }
                load_counter_dic_[cueSheetName] = load_count;
            }
            else { /* do nothing */ }
        }

        /// <summary>
        /// True only while the count is above 0.
        /// </summary>
        protected override bool isLoaded(string cueSheetName)
        {
            int load_count = -1;
            if (load_counter_dic_.TryGetValue(cueSheetName, out load_count))
            {
                if (load_count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For each kind name, checks whether the sheet name starts with that name in lowercase
        /// followed by "_". Example: "bgm_title" checked against eKind.BGM is true.
        /// </summary>
        bool isCueSheetKind(string cueSheetName, Framework.sound.eKind e_kind)
        {
            string[] kind_all = Enum.GetNames(typeof(Framework.sound.eKind));
            foreach (string kind_str in kind_all)
            {
                if (cueSheetName.StartsWith(string.Format("{0}_", kind_str.ToLower())))
                {
                    if((int)Enum.Parse(typeof(Framework.sound.eKind), kind_str) == (int)e_kind)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// firstLoad loads every entry added here; duplicates are kept, and each one adds one to
        /// that sheet's count.
        /// </summary>
        protected void addFirstLoadCueSheet(Framework.sound.eKind e_kind, string cueSheetName)
        {
            first_load_cueSheets.Add(new LoadCueSheetInfo(e_kind, cueSheetName));
        }

        protected virtual void makeUpFirstLoadCueSheets()
        { }
    }
}
