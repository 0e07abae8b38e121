/*
 * Copies one hero's talent, stats, overall rating, quality and level into the panel's labels;
 * PanelHeroControler calls UpdateHeroParameter on every selection refresh.
 */
using UnityEngine;

public class PanelHeroUI : MonoBehaviour
{
		public UILabel m_TalentName;
		public UILabel m_TalentText;
		public UILabel m_healthText;
		public UILabel m_speedText;
		public UILabel m_armorText;
		public UILabel m_OverallText;
		public Transform m_Quality;
	  public UILabel m_Level;
	  
		public void UpdateHeroParameter (HeroData _heroData)
		{
				m_TalentText.text = _heroData.TalentText;	
				m_TalentName.text = _heroData.TalentName;
				// Quality + 1 indexes the colour tables, matching the favourite weapon label.
				m_TalentName.gradientTop = GlobalText.WeaponNameTopColor [_heroData.Quality + 1];
				m_TalentName.gradientBottom = GlobalText.WeaponNameBottomColor [_heroData.Quality + 1];
				
				m_healthText.text = _heroData.DisplayHealth.ToString ();
				m_speedText.text = _heroData.DisplaySpeed.ToString ();
				m_armorText.text = _heroData.DisplayArmor.ToString ();
				
				m_OverallText.text = _heroData.DisplayOverall.ToString ();
				
				// Shows the child of m_Quality named after the quality number.
				m_Quality.SetChildActive (_heroData.Quality.ToString ());
				
				m_Level.text = Util.GetLevel(_heroData.Id).ToString();
		}
}
