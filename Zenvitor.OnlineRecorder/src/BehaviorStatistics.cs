/*
 * Counts named usage events in memory and writes the totals to a JSON file in the user's app-data
 * folder. AddCount adds to per-key counters under a lock. SaveStatistics wraps the whole
 * dictionary as {"items":[{...}]}, overwrites DataFile with it, and logs any failure instead of
 * throwing. GetPresetRegionSizeBehavior turns a preset size label into a counter key by prefix
 * match, building its lookup table once on first use.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using TinyComm;

namespace Zenvitor.OnlineRecorder
{
    static class BehaviorStatistics
    {
        private static ILog log = LogManager.GetLogger(typeof(BehaviorStatistics));

        private static object dataMutex = new object();
        /// <summary>
        /// Running totals keyed by event name. AddCount fills it and SaveStatistics serializes it;
        /// entries are never removed here, so totals keep growing for the life of the process.
        /// </summary>
        private static Dictionary<string, int> data = new Dictionary<string, int>();

        private static Dictionary<string, string> videoSizeDescMap;
        private static object mapMutex = new object();

        public static string DataFile { get; private set; } = Path.Combine(AppConfig.UserAppDataPath, "Behavior.data");

        /// <summary>
        /// Null or empty keys are ignored. The first call for a key stores count as its starting
        /// value and later calls add to it, so AddCount("a") twice gives "a" = 2. Zero or negative
        /// counts are applied as given.
        /// </summary>
        public static void AddCount(string key, int count = 1)
        {
            if (!string.IsNullOrEmpty(key))
            {
                lock (dataMutex)
                {
                    if (data.ContainsKey(key))
                    {
                        data[key] += count;
                    }
                    else
                    {
                        data.Add(key, count);
                    }
                }
            }
        }

        public static void SaveStatistics()
        {
            try
            {
                // Wraps the counters in a one-element list under "items", so totals of {"a":3}
                // serialize as {"items":[{"a":3}]}.
                var baseObj = new Dictionary<string, List<Dictionary<string, int>>>() { { "items", new List<Dictionary<string, int>>() { data } } };
                var dataString = JsonConvert.SerializeObject(baseObj);
                log.Debug(dataString);
                // WriteAllText replaces the file's whole content, so the file holds only the
                // totals present at the latest save.
                File.WriteAllText(DataFile, dataString);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the caller gets no sign that saving
                // failed.
                log.ErrorFormat("Error while save statis data: {0}.", ex.Message);
            }
        }


        /// <summary>
        /// Returns "" for null or empty text and when no key is a prefix of it. Otherwise it
        /// returns the value of the first key, in enumeration order, that sizeText starts with. For
        /// example, "720P 1280x720" gives "clicks_of_region_720p".
        /// </summary>
        public static string GetPresetRegionSizeBehavior(string sizeText)
        {
            if (string.IsNullOrEmpty(sizeText)) return "";

            // The check outside the lock skips locking once the map exists. The check inside stops
            // a thread that waited on the lock from building the map a second time.
            if (videoSizeDescMap == null)
            {
                lock (mapMutex)
                {
                    if (videoSizeDescMap == null)
                    {
                        videoSizeDescMap = new Dictionary<string, string>();
                        videoSizeDescMap.Add("144P", "clicks_of_region_144p");
                        videoSizeDescMap.Add("224P", "clicks_of_region_224p");
                        videoSizeDescMap.Add("240P", "clicks_of_region_240p");
                        videoSizeDescMap.Add("270P", "clicks_of_region_270p");
                        // The two 360P entries differ by the text after the space, so a bare
                        // "360P" label matches neither. Any label starting with "iPhone6/7/8 Plus"
                        // also starts with "iPhone6/7/8".
                        videoSizeDescMap.Add("360P 480", "clicks_of_region_360p_4_3");
                        videoSizeDescMap.Add("360P 640", "clicks_of_region_360p_16_9");
                        videoSizeDescMap.Add("480P 640", "clicks_of_region_480p");
                        videoSizeDescMap.Add("720P", "clicks_of_region_720p");
                        videoSizeDescMap.Add("1080P", "clicks_of_region_1080p");
                        videoSizeDescMap.Add("4K", "clicks_of_region_4k");
                        videoSizeDescMap.Add("iPhone4/4S", "clicks_of_region_iphone4_4s");
                        videoSizeDescMap.Add("iPhone5/5S", "clicks_of_region_iphone5_5s");
                        videoSizeDescMap.Add("iPhone6/7/8", "clicks_of_region_iphone6_7_8");
                        videoSizeDescMap.Add("iPhone6/7/8 Plus", "clicks_of_region_iphone6_7_8_plus");
                        videoSizeDescMap.Add("iPhone X", "clicks_of_region_iphonex");
                        videoSizeDescMap.Add("iPad/iPad2", "clicks_of_region_ipad_ipad2");
                        videoSizeDescMap.Add("iPad Retina", "clicks_of_region_ipad_retina");
                        videoSizeDescMap.Add("YouTube", "clicks_of_region_youtube");
                    }
                }
            }

            foreach (var item in videoSizeDescMap)
            {
                if (sizeText.StartsWith(item.Key)) return item.Value;
            }

            return "";
        }
    }
}
