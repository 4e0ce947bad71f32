/*
 * Shows a non-negative number with one digit sprite per element of m_spriteArray, filling unused
 * higher digits with 0. Initialize must run first: it derives the largest number that fits from
 * the sprite count and builds the ten digit sprite names from m_spriteNameFormat. Set then clamps
 * the value and writes its digits. SetFigureArray chooses among several alternative figures and
 * activates only the chosen one's root.
 */
using UnityEngine;

namespace Telrorex
{
    /// <summary>
    /// GameObject:Activeで桁表示を制御するメソッドを搭載する.
    /// </summary>
    [System.Serializable]
    public class UiFigure
    {
        public GameObject m_rootObj = null;
        [Space(8)]
        public UISprite[] m_spriteArray = null;
        [Space(8)]
        public string m_spriteNameFormat;

        ulong m_maxNumber = 0;
        string[] m_spriteNameArray = null;

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize()
        {
	        // 表示数字の最大値を自動でセットする.
            // 1桁スプライト１つにつき 0~9までの１０文字がある前提.
	        m_maxNumber = 0x01;
	        for( int i = 0 ; i < m_spriteArray.Length ; ++i )
	        {
		        m_maxNumber *= 10;
	        }
	        // For example, 3 sprites give 1×10×10×10 − 1 = 999.
	        m_maxNumber -= 1;

	        m_spriteNameArray = new string[10];
	        for( int i = 0 ; i < m_spriteNameArray.Length ; ++i )
	        {
		        // m_spriteNameFormat must contain {0}; entry i is the sprite name for digit i.
		        m_spriteNameArray[i] = string.Format( m_spriteNameFormat, i );
	        }

	        // 0 で初期化.
	        Set( 0 );
        }

        /// <summary>
        /// 表示.
        /// </summary>
        /// <param name="in_number"></param>
        public void Set(ulong in_number)
        {
	        ulong number = (in_number > m_maxNumber) ? m_maxNumber : in_number;

	        // Element 0 gets the ones digit, element 1 the tens, and so on. For example, 42 on
	        // three sprites gives 2, 4, 0, and 1500 is clamped to 999.
	        foreach( var figure_sprite in m_spriteArray )
	        {
		        // Once the remaining value reaches zero, every higher sprite shows digit 0, so the
		        // value 0 shows all zeros.
		        if( number > 0 )
		        {
			        int num = (int)(number % 10);
			        number /= 10;

			        figure_sprite.spriteName = m_spriteNameArray[num];
		        }
		        else
		        {
			        figure_sprite.spriteName = m_spriteNameArray[0];
		        }
	        }
        }
        public void Set(long in_number)
        {
        	Set((ulong)in_number);
        }

        public ulong maxNumber
        {
	        get { return m_maxNumber; }
        }

		// 数字によって桁数の合わせる方法変える(Static)
		public static void SetFigureArray( UiFigure[] in_figureArray, ulong in_number)
		{
			// Falls back to the last entry when no figure fits, and Set then clamps the value; the
			// array must not be empty. For example, with maxima 9, 99 and 999, the value 57 picks
			// the second figure and 5000 shows 999 on the last.
			UiFigure current_figure = in_figureArray[in_figureArray.Length - 1];
			foreach (var figure in in_figureArray)
			{
				if ( in_number <= figure.maxNumber )
				{
					current_figure = figure;
					break;
				}
			}   
			
			System.Array.ForEach(in_figureArray,e=>e.m_rootObj.SetActive(e == current_figure));
			
			current_figure.Set(in_number);
		}
		public static void SetFigureArray( UiFigure[] in_figureArray, long in_number)
		{
			SetFigureArray( in_figureArray , (ulong)in_number);
		}
    }
}
