// Small working replacement for the anti-cheat package's obscured types (not the package):
// ObscuredPrefs keeps keys and values obscured in PlayerPrefs; ObscuredInt keeps its value xor-ed in memory.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        const string CryptoKey = "obscured";

        static string Obscure(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            for (int i = 0; i < bytes.Length; i++) bytes[i] ^= (byte)CryptoKey[i % CryptoKey.Length];
            return Convert.ToBase64String(bytes);
        }

        static string Reveal(string stored)
        {
            byte[] bytes = Convert.FromBase64String(stored);
            for (int i = 0; i < bytes.Length; i++) bytes[i] ^= (byte)CryptoKey[i % CryptoKey.Length];
            return Encoding.UTF8.GetString(bytes);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string stored = PlayerPrefs.GetString(Obscure(key), null);
            return stored == null ? defaultValue : int.Parse(Reveal(stored));
        }

        public static void SetInt(string key, int value) => PlayerPrefs.SetString(Obscure(key), Obscure(value.ToString()));

        public static bool GetBool(string key, bool defaultValue = false) => GetInt(key, defaultValue ? 1 : 0) == 1;

        public static void SetBool(string key, bool value) => SetInt(key, value ? 1 : 0);

        public static void Save() => PlayerPrefs.Save();
    }

    public struct ObscuredInt
    {
        static readonly int cryptoKey = new System.Random().Next(1, int.MaxValue);
        int hiddenValue;
        bool inited;

        ObscuredInt(int value)
        {
            hiddenValue = value ^ cryptoKey;
            inited = true;
        }

        public int GetDecrypted() => inited ? hiddenValue ^ cryptoKey : 0;

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);

        public static implicit operator int(ObscuredInt value) => value.GetDecrypted();

        public static ObscuredInt operator ++(ObscuredInt value) => new ObscuredInt(value.GetDecrypted() + 1);

        public override string ToString() => GetDecrypted().ToString();
    }
}
