/*
 * Requests an audio ad from the ad server and turns the JSON reply into AdmanData for Success, or
 * into a message for Fail. Request builds the query URL and fetches it with Loader. On success it
 * first runs SetCookie and then ParseJson. ParseJson takes the first item of the first roll found
 * under "sections" and flattens its fields into a key-to-value map. The GetAs helpers read sound,
 * banner, click link, text and skip settings from that map. Tracking events come from the roll
 * under "settings". Any exception thrown while parsing is caught and reported through Fail.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Adman
{
    public class MailruSource : AdmanSource
    {
        private static readonly string Tag = "MailruSource";

        private static readonly string Url = "http://" + AdmanConst.MailStatDomain;

        public MailruSource(MonoBehaviour parent) : base(parent)
        {
        }

        /// <summary>
        /// A missing key gives null, so callers can test for an absent field.
        /// </summary>
        private string GetAsString(Dictionary<string, JSONObject> values, string key)
        {
            if (!values.ContainsKey(key))
            {
                return null;
            }
            return values[key].str;
        }

        /// <summary>
        /// A missing key gives false. A string value goes through bool.Parse, which throws on text
        /// other than true or false; the catch in Request turns that into a Fail.
        /// </summary>
        private bool GetAsBool(Dictionary<string, JSONObject> values, string key)
        {
            if (!values.ContainsKey(key))
            {
                return false;
            }
            JSONObject el = values[key];
            if (el.type == JSONObject.Type.STRING)
            {
                return bool.Parse(el.str);
            }
            return el.b;
        }

        /// <summary>
        /// Returns -1 for a missing key or a value that is neither number nor string. For example,
        /// 30 and "30" both give 30, and "12.5" makes int.Parse throw.
        /// </summary>
        private int GetAsInt(Dictionary<string, JSONObject> values, string key)
        {
            if (!values.ContainsKey(key))
            {
                return -1;
            }
            JSONObject el = values[key];
            if (el.type == JSONObject.Type.NUMBER)
            {
                return (int)el.i;
            }
            if (el.type == JSONObject.Type.STRING)
            {
                return int.Parse(el.str);
            }
            return -1;
        }

        /// <summary>
        /// Reads one statistics entry: url and type come from their string fields, and the number
        /// comes from any numeric field or a "pvalue" string. A number of 25, 50 or 75 replaces
        /// type with the matching quartile. For example, {type:"progress", pvalue:"50", url:u} is
        /// stored as SecondQuartile with u.
        /// </summary>
        private void AddEvent(JSONObject element, AdmanStatData data)
        {
            double number = 0;
            string url = null;
            string type = null;
            for (int i = 0; i < element.keys.Count; i++)
            {
                if (element[i].type == JSONObject.Type.NUMBER)
                {
                    // A numeric field sets number whatever its key, and later fields overwrite
                    // earlier ones.
                    number = element[i].i;
                    continue;
                }
                if (element[i].type == JSONObject.Type.STRING)
                {
                    if (element.keys[i].Equals("url"))
                    {
                        url = element[i].str;
                        continue;
                    }

                    if (element.keys[i].Equals("type"))
                    {
                        type = element[i].str;
                        continue;
                    }

                    if (element.keys[i].Equals("pvalue"))
                    {
                        number = double.Parse(element[i].str);
                        continue;
                    }
                }
            }
            if (number == 25d)
            {
                type = AdmanStat.FirstQuartile;
            }
            else if (number == 50d)
            {
                type = AdmanStat.SecondQuartile;
            }
            else if (number == 75d)
            {
                type = AdmanStat.ThirdQuartile;
            }
            // type or url is still null here when the entry lacked it.
            data.Append(type, url);
        }

        /// <summary>
        /// A missing field gives "-1" so the caller's int.Parse returns -1 instead of throwing.
        /// Numeric fields come back as integer text.
        /// </summary>
        private string GetValueFromElement(JSONObject obj, string key)
        {
            var field = obj.GetField(key);
            if (field == null)
                return "-1";
            if (field.type == JSONObject.Type.STRING)
                return field.str;
            return field.i.ToString();
        }

        private AdmanBannerData GetBannerData(Dictionary<string, JSONObject> values)
        {
            if (!values.ContainsKey("companionAds"))
            {
                return null;
            }
            JSONObject obj = values["companionAds"];
            // The loop below starts at index 1, so entry 0 is never a candidate, and a list with
            // fewer than two entries gives no banner.
            if (obj.Count == 0 || obj.Count == 1)
            {
                return null;
            }
            int width, height;
            int itemWidth = 0;
            int itemHeight = 0;
            string src = null;
            for (int i = 1; i < obj.Count; i++)
            {
                width = int.Parse(GetValueFromElement(obj[i], "width"));
                height = int.Parse(GetValueFromElement(obj[i], "height"));
                // Keeps the strictly largest area, and ties keep the earlier entry. For example,
                // 300x250 (75000) replaces 320x50 (16000).
                if (width * height > itemWidth * itemHeight)
                {
                    itemWidth = width;
                    itemHeight = height;
                    src = GetValueFromElement(obj[i], "staticResource");
                }
            }
            return new AdmanBannerData(src, itemWidth, itemHeight);
        }

        /// <summary>
        /// Tries preroll, then postroll, then midroll, and returns null when none exists.
        /// </summary>
        private JSONObject GetRoll(JSONObject section)
        {
            JSONObject roll = section.GetField("preroll");
            if (roll == null)
            {
                roll = section.GetField("postroll");
            }
            if (roll == null)
            {
                roll = section.GetField("midroll");
            }
            return roll;
        }

        /// <summary>
        /// Returns null when there are no settings, no roll, the roll is empty, or it has no
        /// statistics; otherwise every statistics entry goes to AddEvent.
        /// </summary>
        private AdmanStatData GetStatEvents(JSONObject settings)
        {
            JSONObject el = settings == null ? null : GetRoll(settings);
            if (el == null)
            {
                return null;
            }
            if (el.Count == 0)
            {
                return null;
            }
            el = el.GetField("statistics");
            if (el == null)
            {
                return null;
            }
            AdmanStatData data = new AdmanStatData();
            for (int i = 0; i < el.Count; i++)
            {
                AddEvent(el[i], data);
            }
            return data;
        }

        private AdmanData ParseJson(string text)
        {
            // A reply with no "{" counts as no ad, and the null result still reaches Success.
            if (text.IndexOf("{") < 0)
            {
                return null;
            }
            JSONObject element = new JSONObject(text, -2, false, false);
            // A missing sections field or roll makes these calls throw, and the handler in Request
            // reports that through Fail.
            JSONObject timeline = GetRoll(element.GetField("sections"));
            if (timeline.Count == 0)
            {
                return null;
            }
            // Only the first timeline item is used.
            timeline = timeline[0];
            Dictionary<string, JSONObject> values = new Dictionary<string, JSONObject>();
            for (int count = 0; count < timeline.Count; count++)
            {
                // A repeated key makes Dictionary.Add throw, which ends as a Fail.
                values.Add(timeline.keys[count], timeline[count]);
            }
            AdmanSoundData sound = new AdmanSoundData(GetAsString(values, "src"), GetAsInt(values, "duration"));
            AdmanBannerData banner = GetBannerData(values);
            // The ad is dropped only when it has neither a sound source nor a banner source.
            if (sound.src == null && (banner == null || banner.src == null))
            {
                return null;
            }
            AdmanStatData stat = GetStatEvents(element.GetField("settings"));
            // A missing skipTime becomes -1.0.
            AdmanSettingsData settings = new AdmanSettingsData(GetAsBool(values, "allowSkip"), GetAsInt(values, "skipTime"));
            return new AdmanData(null, GetAsString(values, "urlToNavigateOnClick"), GetAsString(values, "adText"), sound, banner, stat, settings);
        }

        public override void Request(AdmanId id, UserId userId, string preview)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(Url);
            if (Application.isMobilePlatform)
            {
                // Mobile platforms and everything else use different slot paths on the same
                // domain.
                builder.Append(AdmanConst.MailruMobileSlot);
            }
            else
            {
                builder.Append(AdmanConst.MailruWebSlot);
            }
            builder.Append("?");
            builder.Append("_SITEID=" + id.appId);
            // Zone, device and OS ids are added only when present.
            if (id.zoneId != null)
            {
                builder.Append("&_SITEZONE=" + id.zoneId);
            }
            if (userId.deviceId != null)
            {
                builder.Append("&device_id=" + userId.deviceId);
            }
            if (userId.deviceOsId != null)
            {
                builder.Append("&android_id=" + userId.deviceOsId);
            }
            // advertising_id is always sent; a null id appends nothing, which leaves the parameter
            // empty.
            builder.Append("&advertising_id=");
            builder.Append(userId.advertisingId);
            if (preview != null)
            {
                builder.Append("&preview=" + preview);
            }
            Loader loader = new Loader(parent);
            loader.OnSuccess += (WWW el) =>
            {
                // The cookie script runs before parsing, so it runs even when parsing later fails.
                SetCookie(el);
                try
                {
                    AdmanData data = ParseJson(el.text);
                    Success(data);
                }
                catch (Exception e)
                {
                    Fail(Tag + ", Request failed: " + e);
                }
            };
            // Network errors are passed on unchanged, without the tag.
            loader.OnFail += (string msg) =>
                {
                    Fail(msg);
                };
            loader.Get(builder.ToString());
        }
    }
}
