// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes):
// here they hide nothing and just hold the plain value.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public sealed class ObscuredString
    {
        [SerializeField] private string mValue;

        private ObscuredString(string value)
        {
            mValue = value;
        }

        public int Length
        {
            get { return mValue.Length; }
        }

        public string GetDecrypted()
        {
            return mValue;
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return ReferenceEquals(value, null) ? null : value.mValue;
        }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            return (string)a == (string)b;
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return (string)a != (string)b;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredString && mValue == ((ObscuredString)obj).mValue;
        }

        public override int GetHashCode()
        {
            return mValue.GetHashCode();
        }

        public override string ToString()
        {
            return mValue;
        }
    }

    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField] private int mValue;

        public int GetDecrypted()
        {
            return mValue;
        }

        public static implicit operator ObscuredInt(int value)
        {
            ObscuredInt result = new ObscuredInt();
            result.mValue = value;
            return result;
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.mValue;
        }

        public override string ToString()
        {
            return mValue.ToString();
        }
    }

    [Serializable]
    public struct ObscuredFloat
    {
        [SerializeField] private float mValue;

        public float GetDecrypted()
        {
            return mValue;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            ObscuredFloat result = new ObscuredFloat();
            result.mValue = value;
            return result;
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.mValue;
        }

        public override string ToString()
        {
            return mValue.ToString();
        }
    }

    /// <summary>
    /// This ObscuredLong converts neither from nor to long and has no GetDecrypted, unlike the
    /// toolkit's, so here it can only be held and printed.
    /// </summary>
    [Serializable]
    public struct ObscuredLong
    {
        [SerializeField] private long mValue;

        public override string ToString()
        {
            return mValue.ToString();
        }
    }

    [Serializable]
    public struct ObscuredBool
    {
        [SerializeField] private bool mValue;

        public bool GetDecrypted()
        {
            return mValue;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            ObscuredBool result = new ObscuredBool();
            result.mValue = value;
            return result;
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.mValue;
        }

        public override string ToString()
        {
            return mValue.ToString();
        }
    }
}
