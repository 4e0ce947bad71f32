/*
 * Wraps data for storage as an MD5 hash of the plaintext, a 4-byte big-endian length and the
 * ciphertext returned by a Java class reached through Unity's JNI bridge. The byte overloads join
 * these as raw bytes (16 + 4 + ciphertext), while the string overloads encode the plaintext as
 * UTF-8 and join three separately Base64-encoded parts. Decryption splits the input at fixed
 * offsets, rejects a stored length that is zero, negative or larger than the ciphertext, decrypts
 * in the plugin, and returns the result only when its MD5 matches the stored hash, otherwise null.
 * The string overloads also return null on any exception.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Framework {

public static class CpppluginFrameworkEncryptionTool{
    private const int BYTE_DATASIZE =  0x4;
    private const int BYTE_HASHSIZE = 0x10;
    /// <summary>
    /// Base64 of the 4-byte length field is 8 characters: the first 3 bytes give 4 characters and
    /// the last byte gives 2 characters plus two '=' pads.
    /// </summary>
    private static int BASE64_BYTESDATAIZE = 8;
    /// <summary>
    /// Base64 of a 16-byte MD5 hash is 24 characters (five full 3-byte groups and one padded
    /// group), so the length field starts at character 24.
    /// </summary>
    private static int BASE64_HASHSIZE = 24; /// サイズが24のはず
    private const string LABEL = "CpppluginFrameworkEncryptionTool";

    public static byte[] encrypt(byte[] data) {
        var datasize = Int32toByteArray(data.Length);
        byte[] hash;
        using (var md5 = new MD5CryptoServiceProvider()) {
            hash = md5.ComputeHash(data);
        }
        var c = encryptInPlugin(data);
        var x = hash.Concat(datasize).Concat(c);
        return x.ToArray();
    }

    public static string encrypt(string data) {
        string resut = null;
        try {
            var encoding = Encoding.UTF8.GetBytes(data);
            byte[] datasize = Int32toByteArray(encoding.Length);
            using(MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider()){
                byte[] hash = md5.ComputeHash(encoding);
                var c = encryptInPlugin(encoding);
                // Each part is encoded on its own so each keeps its own padding, which lets
                // decrypt split the string at the fixed 24- and 8-character widths.
                resut = Convert.ToBase64String(hash)
                        + Convert.ToBase64String(datasize)
                        + Convert.ToBase64String(c);
            }
        } catch (Exception) {
        } finally {
        }
        return resut;
    }

    public static byte[] decrypt(byte[] data) {
        byte[] hash = new byte[BYTE_HASHSIZE];
        System.Buffer.BlockCopy(data, 0, hash, 0, BYTE_HASHSIZE);
        byte[] datasize_buf = new byte[0x4];
        System.Buffer.BlockCopy(data, BYTE_HASHSIZE, datasize_buf, 0, 0x4);
        var datasize = ByteArrayToInt32(datasize_buf);
        var encodeSize = BYTE_DATASIZE + BYTE_HASHSIZE;
  
        // Input shorter than the 20-byte header throws here or in the copies above, and this
        // overload has no try/catch, so the exception reaches the caller.
        byte[] encodedata = new byte[data.Length - encodeSize];
        System.Buffer.BlockCopy(data, encodeSize, encodedata, 0, encodedata.Length);

        // The stored length must fit inside the ciphertext; for example, a header value of 40 with
        // 32 ciphertext bytes returns null.
        if (datasize > encodedata.Length) {
            return null;
        }

        if (datasize <= 0) {
            return null;
        }

        /// 複合化
        byte[] decryptdata = decryptInPlugin(encodedata, datasize);
        byte[] targetHash;
        using (var md5 = new MD5CryptoServiceProvider()) {
            targetHash = md5.ComputeHash(decryptdata);
        }

        // A hash mismatch returns null, so corrupted input yields null.
        if (hash.SequenceEqual(targetHash)) {
            return decryptdata;
        }

        return null;
    }

    public static string decrypt(string data) {
        string target = null;
        try {
            string basehash = data.Substring(0, BASE64_HASHSIZE);
            string datasize_basedate = data.Substring(BASE64_HASHSIZE, BASE64_BYTESDATAIZE);
            byte[] datasize_buf = Convert.FromBase64String(datasize_basedate);
            var datasize = ByteArrayToInt32(datasize_buf);
            // The ciphertext is everything after the first 32 characters (24 for the hash plus 8
            // for the length).
            string encodedata_basedate = data.Substring(BASE64_BYTESDATAIZE + BASE64_HASHSIZE );
            byte[] encodedata = Convert.FromBase64String(encodedata_basedate);

            if (datasize > encodedata.Length) {
                return null;
            }

            if (datasize <= 0) {
                return null;
            }

            /// 複合化
            byte[] decryptdata = decryptInPlugin(encodedata, datasize);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] targetHash = md5.ComputeHash(decryptdata);
            string targetbasehash = Convert.ToBase64String(targetHash);

            // Comparing the Base64 strings gives the same result as comparing the hash bytes,
            // because the encoding is deterministic.
            if (basehash.Equals(targetbasehash)) {
                target = Encoding.UTF8.GetString(decryptdata);
            }
        } catch (Exception) {
        } finally {

        }
        return target;
    }

    /// <summary>
    /// Big-endian order: 300 becomes {0, 0, 1, 44}.
    /// </summary>
    private static byte[] Int32toByteArray(int val) {
        byte[] bl = new byte[] {
                (byte)((val >> 24) & 0xFF),
                (byte)((val >> 16) & 0xFF),
                (byte)((val >> 08) & 0xFF),
                (byte)((val >> 00) & 0xFF) };
        return bl;
    }

    /// <summary>
    /// Reverses Int32toByteArray by shifting in one byte at a time: {0, 0, 1, 44} gives ((0·256 +
    /// 0)·256 + 1)·256 + 44 = 300.
    /// </summary>
    private static int ByteArrayToInt32(byte[] bl) {
        int resurt = 0;
        foreach (byte value in bl) {
            resurt = resurt << 8;
            resurt += value;
        }
        return resurt;
    }

    /// <summary>
    /// A new AndroidJavaClass is created on each access, so each encrypt or decrypt call looks up
    /// the Java class again.
    /// </summary>
    static AndroidJavaClass cpppluginFrameworkJniClass {
        get{
            var jniclass = new AndroidJavaClass("com.lanvania.cpppluginframework.jni.CpppluginFrameworkJniInterface");
            return jniclass;
        }
    }

    public static byte[] encryptInPlugin(byte[] data) {
        return cpppluginFrameworkJniClass.CallStatic<byte[]>("encrypt", data);
    }

    public static byte[] decryptInPlugin(byte[] data, int datasize) {
        return cpppluginFrameworkJniClass.CallStatic<byte[]>("decrypt", data);
    }
}

}
