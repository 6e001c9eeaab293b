/*
 * Static lookup tables for twelve card sections, addressed by a 1-based index from 1 to 12.
 * GetCardCongName maps the index to a short subject key. GetCardCongList maps it to that section's
 * ordered Chinese card labels. Neither method keeps any state. Each call builds its result anew,
 * so callers can change a returned list without affecting later calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class CardCongListInfo:MonoBehaviour
{
	/// <summary>
	/// An index outside 1..12 matches no branch and returns an empty string, so callers must check
	/// the result before using it as a key.
	/// </summary>
	public static String GetCardCongName(int index){
			String subject="";
	        // The branches are tested in order; for example, index 7 passes six failed checks and
	        // yields num.
	        if(index == 1) {
				subject="animal";
	        }else if(index == 2) {
				subject="jiaotonggongju";
	        } else if(index == 3) {
				subject="body";
	        } else if(index == 4) {
				subject="life";
	        } else if(index == 5) {
				subject="fruit";
	        } else if(index == 6) {
				subject="career";
	        } else if(index == 7) {
				subject="num";
	        } else if(index == 8) {
				subject="color";
	        } else if(index == 9) {
				subject="noise";
	        } else if(index == 10) {
				subject="jaiyongdianqi";
	        } else if(index == 11) {
				subject="shucai";
	        } else if(index == 12) {
				subject="guoqi";
	        }
			return subject;
	}

	/// <summary>
	/// Returns a new list per call, with entries in the order they are added here, so reordering
	/// lines changes which label each list position gives. An unknown index returns an empty list,
	/// not null.
	/// </summary>
	public static List<String> GetCardCongList(int index) {
		List<string> list = new List<string>();
        if(index == 1) {
            // Lists vary in length from 9 entries (index 7) to 20 (index 1), so callers must read
            // Count instead of assuming a fixed size.
            list.Add("公鸡");
			list.Add("鸭子");
			list.Add("大白鹅");
			list.Add("小猪");
			list.Add("大黄狗");
			list.Add("小花猫");
			list.Add("小白兔");
			list.Add("公牛");
			list.Add("山羊");
			list.Add("豹子");
			list.Add("猴子");
			list.Add("白马");
			list.Add("老虎");
			list.Add("狐狸");
			list.Add("大灰狼");
			list.Add("长颈鹿");
			list.Add("狮子");
			list.Add("大象");
			list.Add("北极熊");
			list.Add("海豚");

        }else if(index == 2) {
			list.Add("自行车");
            list.Add("电动车");
			list.Add("摩托车");
			list.Add("三轮车");
			list.Add("公交车");
			list.Add("出租车");
			list.Add("卡车");
			list.Add("小轿车");
			list.Add("吉普车");
			list.Add("小船");
			list.Add("飞机");
			list.Add("直升机");
			list.Add("火车");
			list.Add("地铁");
			list.Add("高铁");

        } else if(index == 3) {
            list.Add("头发");
			list.Add("脸颊");
			list.Add("眼睛");
			list.Add("鼻子");
			list.Add("耳朵");
			list.Add("嘴巴");
			list.Add("舌头");
			list.Add("牙齿");
			list.Add("小手");
			list.Add("手臂");
			list.Add("大腿");
			list.Add("小脚");
			list.Add("指甲");

        } else if(index == 4) {
             list.Add("奶瓶");
			list.Add("饭碗");
			list.Add("杯子");
			list.Add("牙膏");
			list.Add("牙刷");
			list.Add("汤勺");
			list.Add("肥皂");
			list.Add("毛巾");
			list.Add("鞋子");
			list.Add("袜子");
			list.Add("衣服");
			list.Add("裤子");
			list.Add("帽子");
			list.Add("脸盆");
			list.Add("镜子");
			list.Add("雨伞");

        } else if(index == 5) {
			list.Add("苹果");
            list.Add("香蕉");
			list.Add("橙子");
			list.Add("葡萄");
			list.Add("鸭梨");
			list.Add("桃子");
			list.Add("樱桃");
			list.Add("桔子");
			list.Add("西瓜");
			list.Add("草莓");
			list.Add("菠萝");
			list.Add("红枣");
			list.Add("榴莲");
			list.Add("山楂");
			list.Add("石榴");
			list.Add("火龙果");

        } else if(index == 6) {
			list.Add("教师");
            list.Add("医生");
			list.Add("护士");
			list.Add("警察");
			list.Add("快递员");
			list.Add("司机");
			list.Add("设计师");
			list.Add("厨师");
			list.Add("摄影师");
			list.Add("演员");
			list.Add("农民");
			list.Add("宇航员");
			list.Add("科学家");
			list.Add("作家");
			list.Add("建筑师");

        } else if(index == 7) {
			list.Add("一");
            list.Add("二");
			list.Add("三");
			list.Add("四");
			list.Add("五");
			list.Add("六");
			list.Add("七");
			list.Add("八");
			list.Add("九");

        } else if(index == 8) {
            list.Add("蓝色");
			list.Add("咖啡色");
			list.Add("紫色");
			list.Add("灰色");
			list.Add("绿色");
			list.Add("橘黄色");
			list.Add("粉色");
			list.Add("红色");
			list.Add("白色");
			list.Add("黄色");

        } else if(index == 9) {
            list.Add("蓝色");
			list.Add("咖啡色");
			list.Add("紫色");
			list.Add("灰色");
			list.Add("绿色");
			list.Add("橘黄色");
			list.Add("粉色");
			list.Add("红色");
			list.Add("白色");
			list.Add("黄色");

        } else if(index == 10) {
			list.Add("电冰箱");
            list.Add("电吹风");
			list.Add("电饭煲");
			list.Add("电风扇");
			list.Add("电脑");
			list.Add("电视机");
			list.Add("电水壶");
			list.Add("烤箱");
			list.Add("空调");
			list.Add("手机");
			list.Add("微波炉");
			list.Add("吸尘器");
			list.Add("洗衣机");

        } else if(index == 11) {
			list.Add("白菜");
            list.Add("菠菜");
			list.Add("黄瓜");
			list.Add("胡萝卜");
			list.Add("卷心菜");
			list.Add("辣椒");
			list.Add("蘑菇");
			list.Add("南瓜");
			list.Add("茄子");
			list.Add("芹菜");
			list.Add("土豆");
			list.Add("豌豆");
			list.Add("西红柿");
			list.Add("洋葱");
			list.Add("玉米");

        } else if(index == 12) {
			list.Add("澳大利亚国旗");
            list.Add("巴西国旗");
			list.Add("德国国旗");
			list.Add("俄罗斯国旗");
			list.Add("法国国旗");
			list.Add("韩国国旗");
			list.Add("美国国旗");
			list.Add("日本国旗");
			list.Add("瑞典国旗");
			list.Add("瑞士国旗");
			list.Add("西班牙国旗");
			list.Add("印度国旗");
			list.Add("英国国旗");
			list.Add("中国国旗");

        }
		return list;
	}
}
