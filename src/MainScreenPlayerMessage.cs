/*
 * Fills the player info panel from the top bar's user data. It sets the experience text and bar
 * against the next level's requirement, draws the level as one to three digit sprites, and picks a
 * rank plate, title and frame by level band. OnClickTeamNameEnsure saves a non-empty team name to
 * the user data and the top bar, then hides MainScreenObjs[4].
 */
using UnityEngine;

public class MainScreenPlayerMessage : MonoBehaviour {
	
	public UISprite [] playerLevelSprite;
	private int playerlevel;
	public UISprite goldCard;
	public UISprite bgCard;
	public UISprite carTeamLevelSprite;
	
	public UILabel expLabel;
	public UISprite expSprite;
	
	public UIInput carTeamNameInput;
	public UILabel carTeamNameLabel;
	
	// Use this for initialization
	void Start () {
		// 计算玩家等级
		playerlevel = MainScreenTopDataManager.instance.userHelper.playerLevel;//赋值
		
		// The requirement comes from the table entry for playerlevel + 1, the level being worked
		// toward.
		expLabel.text = MainScreenTopDataManager.instance.userHelper.currentExp.ToString() + "/" +CarTeamGradeData.getCarTeamGradeDataByLevelNumber( playerlevel + 1 ).needGrade.ToString();
		float _widthPercent = (float)MainScreenTopDataManager.instance.userHelper.currentExp / (float)CarTeamGradeData.getCarTeamGradeDataByLevelNumber(playerlevel + 1).needGrade;
		// The bar is 558 units wide when full; for example, 300 of 1000 experience gives a width
		// of 167.
		expSprite.SetDimensions((int)(558*_widthPercent), 64);
		
		// carTeamName
		carTeamNameLabel.text = MainScreenTopDataManager.instance.userHelper.carTeamName;
		
		// playerlevel / 100 == 1 covers 100 to 199, drawn with three sprites at -40, 0 and 40; for
		// example, 105 draws 1, 0, 5.
		if ( playerlevel / 100 == 1 ){//3位玩家等级显示
  				playerLevelSprite[0].gameObject.SetActive(true);
				playerLevelSprite[0].transform.localPosition = new Vector3(-40f,12.4f,0f);
				playerLevelSprite[0].spriteName = "car_tanchuang_dengji_jinshu" + playerlevel / 100;
				playerLevelSprite[1].gameObject.SetActive(true);
				playerLevelSprite[1].transform.localPosition = new Vector3(0f,12.4f,0f);
				playerLevelSprite[1].spriteName = "car_tanchuang_dengji_jinshu" + playerlevel%100/10;
				playerLevelSprite[2].gameObject.SetActive(true);
				playerLevelSprite[2].transform.localPosition = new Vector3(40f,12.4f,0f);
				playerLevelSprite[2].spriteName = "car_tanchuang_dengji_jinshu" + (playerlevel%100)%10;
		}else if(playerlevel / 10  >= 1){//2位玩家等级显示
				playerLevelSprite[0].gameObject.SetActive(true);
				playerLevelSprite[0].transform.localPosition = new Vector3(-20f,12.4f,0f);
				playerLevelSprite[0].spriteName = "car_tanchuang_dengji_jinshu" + playerlevel/10;
				playerLevelSprite[1].gameObject.SetActive(true);
				playerLevelSprite[1].transform.localPosition = new Vector3(20f,12.4f,0f);
				playerLevelSprite[1].spriteName = "car_tanchuang_dengji_jinshu" + playerlevel%10;
				playerLevelSprite[2].gameObject.SetActive(false);
		}else{//1位玩家等级显示
				playerLevelSprite[0].gameObject.SetActive(true);
				playerLevelSprite[0].transform.localPosition = new Vector3(0f,12.4f,0f);
				playerLevelSprite[0].spriteName = "car_tanchuang_dengji_jinshu" + playerlevel;
				playerLevelSprite[1].gameObject.SetActive(false);
				playerLevelSprite[2].gameObject.SetActive(false);
		}

		
		 // The bands are 1–4, 5–14, 15–24, 25–49, 50–74 and 75–100, and the frame sprite cycles 0,
		 // 1, 2 twice across them. A level outside every band leaves these sprites as they were.
		 if (playerlevel <= 4 && playerlevel >= 1){
				//号牌、铜_0
				goldCard.spriteName = "car_tanchuang_dengji_pai0";
				carTeamLevelSprite.spriteName = "car_tanchuang_xinxiu";
				bgCard.gameObject.SetActive(true);
				bgCard.spriteName = "car_tanchuang_dengjikuang0";
		}else if(playerlevel <= 14 && playerlevel >= 5){
				//号牌、铜_0
				goldCard.spriteName = "car_tanchuang_dengji_pai0";
				carTeamLevelSprite.spriteName = "car_xuanche_tanchuang_dengji_zhongji";
				bgCard.gameObject.SetActive(true);
				bgCard.spriteName = "car_tanchuang_dengjikuang1";
				
				
		} else if (playerlevel <= 24 && playerlevel >= 15){
				//号牌、金_1
				goldCard.spriteName = "car_tanchuang_dengji_pai1";
				carTeamLevelSprite.spriteName = "car_tanchuang_jingying";
				bgCard.gameObject.SetActive(true);
				bgCard.spriteName = "car_tanchuang_dengjikuang2";
				
		} else if (playerlevel <= 49 && playerlevel >= 25){
				//号牌、金_1
				goldCard.spriteName = "car_tanchuang_dengji_pai1";
				carTeamLevelSprite.spriteName = "car_tanchuang_zhuanye";
				bgCard.gameObject.SetActive(true);
				bgCard.spriteName = "car_tanchuang_dengjikuang0";
			
		}else if (playerlevel <= 74 && playerlevel >= 50){
				//号牌、铂金_2
				goldCard.spriteName = "car_tanchuang_dengji_pai2";
				carTeamLevelSprite.spriteName = "car_tanchuang_dashi";
				bgCard.gameObject.SetActive(true);
				bgCard.spriteName = "car_tanchuang_dengjikuang1";

				
		} else if (playerlevel <= 100 && playerlevel >= 75){
				//号牌、铂金_2
				goldCard.spriteName = "car_tanchuang_dengji_pai2";
				carTeamLevelSprite.spriteName = "car_tanchuang_chuanqi";
				bgCard.gameObject.SetActive(true);
				bgCard.spriteName = "car_tanchuang_dengjikuang2";
		}		
	}
	public void OnClickTeamNameEnsure(){
		// An empty input keeps the current name, but the panel still closes.
		if (carTeamNameInput.value != string.Empty){
			carTeamNameLabel.text = carTeamNameInput.value;
			MainScreenTopDataManager.instance.playerName.text = carTeamNameInput.value;
			MainScreenTopDataManager.instance.userHelper.carTeamName = carTeamNameInput.value;
			MainScreenTopDataManager.instance.userHelper.saveUserMessage();
		}
		MainScreenTopDataManager.instance.MainScreenObjs[4].SetActive(false);
	}
	void Update () {
	}
}
