using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace DALSARIO.LIB
{
    /// <summary>
    /// Environment 기능들 집합
    /// </summary>
    public static class Env
    {
        /// <summary>
        /// Resolved once from the current directory at first use, not from the executable's folder,
        /// so a later directory change has no effect.
        /// </summary>
        public static string FilePath = Directory.GetCurrentDirectory() + @"\Env.ini";


        /// <summary>
        /// Environment 파일 읽기
        /// </summary>
        /// <param name="section">섹션 명</param>
        /// <param name="key">호출할 키</param>
        /// <param name="def">기본 값</param>
        /// <param name="retVal">출력 값</param>
        /// <param name="size">반환 받을 사이즈</param>
        /// <param name="filePath">파일 경로</param>
        /// <returns>반환 받을 용량</returns>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);


        /// <summary>
        /// Environment 파일 쓰기
        /// </summary>
        /// <param name="section">섹션 명</param>
        /// <param name="key">호출 키</param>
        /// <param name="val">기록할 값</param>
        /// <param name="filePath">파일 경로</param>
        /// <returns>성공 여부</returns>
        [DllImport("kernel32")]
        private static extern int WritePrivateProfileString(string section, string key, string val, string filePath);



        /// <summary>
        /// Environment 값 읽기
        /// </summary>
        /// <param name="section">섹션 명</param>
        /// <param name="key">호출할 키</param>
        /// <param name="temp">읽은 값을 받을 버퍼</param>
        public static void GetEnv(string section, string key, StringBuilder temp)
        {
            // Reads at most 255 characters, and an empty string comes back when the key is
            // missing. The result is written into temp, whose capacity should be at least 255.
            GetPrivateProfileString(section, key, "", temp, 255, FilePath);
        }


        /// <summary>
        /// Environment 값 쓰기
        /// </summary>
        /// <param name="section">섹션 명</param>
        /// <param name="key">호출 키</param>
        /// <param name="temp">기록할 값</param>
        public static void SetEnv(string section, string key, string temp)
        {
            // A new INI file, section or key is created if absent; a failed write throws, so the
            // caller can report it.
            if (WritePrivateProfileString(section, key, temp, FilePath) == 0)
                throw new IOException($"{FilePath} [{section}] {key} 쓰기에 실패했습니다.");
        }
    }
}
