using System.Diagnostics.CodeAnalysis;

namespace Component.Wellbeing.NormeVan
{
    // Contracts.Models.ColorKey below is the app's Component.Contracts.Models.ColorKey, not the
    // sibling Component.Wellbeing.Contracts namespace.
    using Contracts = global::Component.Contracts;

    /// <summary>
    /// Colors used for Branding in the NormeVan component.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ColorKeys
    {
        private const string ComponentName = "Wellbeing";

        /// <summary>
        /// Global colors
        /// </summary>
        public static Contracts.Models.ColorKey Global_SecondaryTextColor => new Contracts.Models.ColorKey(ComponentName, "Global_SecondaryTextColor", System.Drawing.Color.Black);

        /// <summary>
        /// Global colors
        /// </summary>
        public static Contracts.Models.ColorKey Global_DisabledTextColor => new Contracts.Models.ColorKey(ComponentName, "Global_DisabledTextColor", System.Drawing.Color.FromArgb(190, 190, 190));

        /// <summary>
        /// Global WellbeingPage colors
        /// </summary>
        public static Contracts.Models.ColorKey Dashboard_NavigationTitlePrimaryColor => new Contracts.Models.ColorKey(ComponentName, "Dashboard_NavigationTitlePrimaryColor", System.Drawing.Color.White);

        /// <summary>
        /// Global MainMenu Colors
        /// </summary>
        public static Contracts.Models.ColorKey MainMenu_DataUpdate_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "MainMenu_DataUpdate_PrimaryTextColor", System.Drawing.Color.FromArgb(110, 110, 110));

        //Steps Tile Colors
        /// <summary>
        /// Steps Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Steps_MenuTile_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "Steps_MenuTile_PrimaryTextColor", System.Drawing.Color.White);

        /// <summary>
        /// Steps Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Steps_MenuTile_SecondaryTextColor => new Contracts.Models.ColorKey(ComponentName, "Steps_MenuTile_SecondaryTextColor", System.Drawing.Color.FromArgb(56, 179, 203));

        /// <summary>
        /// Steps Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Steps_MenuTile_PrimaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "Steps_MenuTile_PrimaryBackgroundColor", System.Drawing.Color.FromArgb(56, 179, 203));

        /// <summary>
        /// Steps Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Steps_MenuTile_SecondaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "Steps_MenuTile_SecondaryBackgroundColor", System.Drawing.Color.White);

        /// <summary>
        /// Steps Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Steps_MenuTile_BorderColor => new Contracts.Models.ColorKey(ComponentName, "Steps_MenuTile_BorderColor", System.Drawing.Color.FromArgb(56, 179, 203));

        /// <summary>
        /// Steps Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Steps_MenuTile_IconColor => new Contracts.Models.ColorKey(ComponentName, "Steps_MenuTile_IconColor", System.Drawing.Color.White);

        //Movement Tile Color
        /// <summary>
        /// Movement Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Movement_MenuTile_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "Movement_MenuTile_PrimaryTextColor", System.Drawing.Color.White);
        /// <summary>
        /// Movement Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Movement_MenuTile_PrimaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "Movement_MenuTile_PrimaryBackgroundColor", System.Drawing.Color.FromArgb(0, 181, 81));
        /// <summary>
        /// Movement Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Movement_MenuTile_BorderColor => new Contracts.Models.ColorKey(ComponentName, "Movement_MenuTile_BorderColor", System.Drawing.Color.FromArgb(0, 181, 81));
        /// <summary>
        /// Movement Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Movement_MenuTile_IconColor => new Contracts.Models.ColorKey(ComponentName, "Movement_MenuTile_IconColor", System.Drawing.Color.White);

        // Moderate Activity Colors
        /// <summary>
        /// Moderate Activity Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey ModerateActivity_Tile_BorderColor => new Contracts.Models.ColorKey(ComponentName, "ModerateActivity_Tile_BorderColor", System.Drawing.Color.FromArgb(0, 181, 81));
        /// <summary>
        /// Moderate Activity Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey ModerateActivity_Tile_PrimaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "ModerateActivity_Tile_PrimaryBackgroundColor", System.Drawing.Color.FromArgb(0, 181, 81));
        /// <summary>
        /// Moderate Activity Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey ModerateActivity_Tile_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "ModerateActivity_Tile_PrimaryTextColor", System.Drawing.Color.White);
        /// <summary>
        /// MModerate Activity Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey ModerateActivity_Tile_SecondaryTextColor => new Contracts.Models.ColorKey(ComponentName, "ModerateActivity_Tile_SecondaryTextColor", System.Drawing.Color.FromArgb(0, 181, 81));
        /// <summary>
        /// Moderate Activity Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey ModerateActivity_Tile_IconColor => new Contracts.Models.ColorKey(ComponentName, "ModerateActivity_Tile_IconColor", System.Drawing.Color.White);

        // Fast Activity Colors
        /// <summary>
        /// FastActivity_Tile_BorderColor Color
        /// </summary>
        public static Contracts.Models.ColorKey FastActivity_Tile_BorderColor => new Contracts.Models.ColorKey(ComponentName, "FastActivity_Tile_BorderColor", System.Drawing.Color.FromArgb(22, 61, 35));
        /// <summary>
        /// FastActivity_Tile_PrimaryBackgroundColor Color
        /// </summary>
        public static Contracts.Models.ColorKey FastActivity_Tile_PrimaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "FastActivity_Tile_PrimaryBackgroundColor", System.Drawing.Color.FromArgb(22, 61, 35));
        /// <summary>
        /// FastActivity_Tile_PrimaryTextColor Color
        /// </summary>
        public static Contracts.Models.ColorKey FastActivity_Tile_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "FastActivity_Tile_PrimaryTextColor", System.Drawing.Color.White);
        /// <summary>
        /// FastActivity_Tile_SecondaryTextColor Color
        /// </summary>
        public static Contracts.Models.ColorKey FastActivity_Tile_SecondaryTextColor => new Contracts.Models.ColorKey(ComponentName, "FastActivity_Tile_SecondaryTextColor", System.Drawing.Color.FromArgb(22, 61, 35));

        /// <summary>
        /// FastActivity_Tile_IconColor Color
        /// </summary>
        public static Contracts.Models.ColorKey FastActivity_Tile_IconColor => new Contracts.Models.ColorKey(ComponentName, "FastActivity_Tile_IconColor", System.Drawing.Color.White);

        //Hearing Tile Colors
        /// <summary>
        /// Hearing Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Hearing_MenuTile_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "Hearing_MenuTile_PrimaryTextColor", System.Drawing.Color.White);
        /// <summary>
        /// Hearing Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Hearing_MenuTile_SecondaryTextColor => new Contracts.Models.ColorKey(ComponentName, "Hearing_MenuTile_SecondaryTextColor", System.Drawing.Color.FromArgb(56, 56, 56));
        /// <summary>
        /// Hearing Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Hearing_MenuTile_PrimaryBackgroundColor  => new Contracts.Models.ColorKey(ComponentName, "Hearing_MenuTile_PrimaryBackgroundColor", System.Drawing.Color.FromArgb(56, 56, 56));
        /// <summary>
        /// Hearing Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Hearing_MenuTile_SecondaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "Hearing_MenuTile_SecondaryBackgroundColor", System.Drawing.Color.White);
        /// <summary>
        /// Hearing Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Hearing_MenuTile_BorderColor => new Contracts.Models.ColorKey(ComponentName, "Hearing_MenuTile_BorderColor", System.Drawing.Color.FromArgb(56, 56, 56));
        /// <summary>
        /// Hearing Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey Hearing_MenuTile_IconColor => new Contracts.Models.ColorKey(ComponentName, "Hearing_MenuTile_IconColor", System.Drawing.Color.White);

        /// <summary>
        /// Hearing Colors
        /// </summary>
        public static Contracts.Models.ColorKey Hearing_Tile_BorderColor => new Contracts.Models.ColorKey(ComponentName, "Hearing_Tile_BorderColor", System.Drawing.Color.FromArgb(56, 56, 56));

        /// <summary>
        /// Hearing Colors
        /// </summary>
        public static Contracts.Models.ColorKey Hearing_Tile_PrimaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "Hearing_Tile_PrimaryBackgroundColor", System.Drawing.Color.FromArgb(56, 56, 56));

        /// <summary>
        /// Hearing Colors
        /// </summary>
        public static Contracts.Models.ColorKey Hearing_Tile_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "Hearing_Tile_PrimaryTextColor", System.Drawing.Color.White);

        /// <summary>
        /// Hearing Colors
        /// </summary>
        public static Contracts.Models.ColorKey Hearing_Tile_SecondaryTextColor => new Contracts.Models.ColorKey(ComponentName, "Hearing_Tile_SecondaryTextColor", System.Drawing.Color.FromArgb(56, 56, 56));

        /// <summary>
        /// Hearing Colors
        /// </summary>
        public static Contracts.Models.ColorKey Hearing_Tile_IconColor => new Contracts.Models.ColorKey(ComponentName, "Hearing_Tile_IconColor", System.Drawing.Color.White);

        // Talk Time Tile Color
        /// <summary>
        /// TalkTime_MenuTile_PrimaryTextColor Color
        /// </summary>
        public static Contracts.Models.ColorKey TalkTime_MenuTile_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "TalkTime_MenuTile_PrimaryTextColor", System.Drawing.Color.White);
        /// <summary>
        /// TalkTime_MenuTile_PrimaryBackgroundColor Color
        /// </summary>
        public static Contracts.Models.ColorKey TalkTime_MenuTile_PrimaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "TalkTime_MenuTile_PrimaryBackgroundColor", System.Drawing.Color.FromArgb(16, 73, 35));
        /// <summary>
        /// TalkTime_MenuTile_BorderColor Color
        /// </summary>
        public static Contracts.Models.ColorKey TalkTime_MenuTile_BorderColor => new Contracts.Models.ColorKey(ComponentName, "TalkTime_MenuTile_BorderColor", System.Drawing.Color.FromArgb(16, 73, 35));
        /// <summary>
        /// TalkTime_MenuTile_IconColor Color
        /// </summary>
        public static Contracts.Models.ColorKey TalkTime_MenuTile_IconColor => new Contracts.Models.ColorKey(ComponentName, "TalkTime_MenuTile_IconColor", System.Drawing.Color.White);

        // Social Tile Colors
        /// <summary>
        /// Social Tile Color / Social Activity Colors
        /// </summary>
        public static Contracts.Models.ColorKey TalkTime_Tile_BorderColor => new Contracts.Models.ColorKey(ComponentName, "TalkTime_Tile_BorderColor", System.Drawing.Color.FromArgb(56, 56, 56));
        /// <summary>
        /// Social Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey TalkTime_Tile_PrimaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "TalkTime_Tile_PrimaryBackgroundColor", System.Drawing.Color.FromArgb(0, 99, 46));
        /// <summary>
        /// Social Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey TalkTime_Tile_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "TalkTime_Tile_PrimaryTextColor", System.Drawing.Color.White);
        /// <summary>
        /// Social Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey TalkTime_Tile_SecondaryTextColor => new Contracts.Models.ColorKey(ComponentName, "TalkTime_Tile_SecondaryTextColor", System.Drawing.Color.White);

        /// <summary>
        /// Social Tile Color
        /// </summary>
        public static Contracts.Models.ColorKey TalkTime_Tile_IconColor => new Contracts.Models.ColorKey(ComponentName, "TalkTime_Tile_IconColor", System.Drawing.Color.White);

        //Steps Page
        /// <summary>
        /// Steps Page
        /// </summary>
        public static Contracts.Models.ColorKey StepsDetails_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "StepsDetails_PrimaryTextColor", System.Drawing.Color.White);
        /// <summary>
        /// Steps Page
        /// </summary>
        public static Contracts.Models.ColorKey StepsDetails_SecondaryTextColor => new Contracts.Models.ColorKey(ComponentName, "StepsDetails_SecondaryTextColor", System.Drawing.Color.FromArgb(56, 179, 203));
        /// <summary>
        /// Steps Page
        /// </summary>
        public static Contracts.Models.ColorKey StepsDetails_PrimaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "StepsDetails_PrimaryBackgroundColor", System.Drawing.Color.FromArgb(56, 179, 203));
        /// <summary>
        /// Steps Page
        /// </summary>
        public static Contracts.Models.ColorKey StepsDetails_SecondaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "StepsDetails_SecondaryBackgroundColor", System.Drawing.Color.White);
        /// <summary>
        /// Steps Page
        /// </summary>
        public static Contracts.Models.ColorKey StepsDetails_Tile_BorderColor => new Contracts.Models.ColorKey(ComponentName, "StepsDetails_Tile_BorderColor", System.Drawing.Color.White);
        /// <summary>
        /// Steps Page
        /// </summary>
        public static Contracts.Models.ColorKey StepsDetails_Tile_IconColor => new Contracts.Models.ColorKey(ComponentName, "StepsDetails_Tile_IconColor", System.Drawing.Color.White);

        // Activity History Colors
        /// <summary>
        /// History Tiles Color / History General Colors
        /// </summary>
        public static Contracts.Models.ColorKey History_Tile_BorderColor => new Contracts.Models.ColorKey(ComponentName, "History_Tile_BorderColor", System.Drawing.Color.FromArgb(153, 153, 153));
        /// <summary>
        /// History Control Colors / History General Colors
        /// </summary>
        public static Contracts.Models.ColorKey History_Control_BackgroundColor => new Contracts.Models.ColorKey(ComponentName, "History_Control_BackgroundColor", System.Drawing.Color.FromArgb(241, 241, 241));

        /// <summary>
        /// History General Colors
        /// </summary>
        public static Contracts.Models.ColorKey History_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "History_PrimaryTextColor", System.Drawing.Color.White);
        /// <summary>
        /// History General Colors
        /// </summary>
        public static Contracts.Models.ColorKey History_SecondaryTextColor => new Contracts.Models.ColorKey(ComponentName, "History_SecondaryTextColor", System.Drawing.Color.FromArgb(103, 103, 103));
        /// <summary>
        /// History General Colors
        /// </summary>
        public static Contracts.Models.ColorKey History_Period_SelectionColor => new Contracts.Models.ColorKey(ComponentName, "History_Period_SelectionColor", System.Drawing.Color.FromArgb(0, 181, 81));

        /// <summary>
        /// History General Colors
        /// </summary>
        public static Contracts.Models.ColorKey History_EstimatedActivityColor => new Contracts.Models.ColorKey(ComponentName, "History_EstimatedActivityColor", System.Drawing.Color.FromArgb(137, 137, 137));

        /// <summary>
        /// History General Colors
        /// </summary>
        public static Contracts.Models.ColorKey History_AlternateEstimatedActivityColor => new Contracts.Models.ColorKey(ComponentName, "History_AlternateEstimatedActivityColor", System.Drawing.Color.FromArgb(170, 170, 170));

        //CHART COLORS
        /// <summary>
        /// Steps Chart Legend Indicator Color
        /// </summary>
        public static Contracts.Models.ColorKey History_Steps_Chart_Legend_PrimaryColor => new Contracts.Models.ColorKey(ComponentName, "History_Steps_Chart_Legend_PrimaryColor", System.Drawing.Color.FromArgb(56, 179, 203));
        /// <summary>
        /// Moderate Activity Legend Indicator Color
        /// </summary>
        public static Contracts.Models.ColorKey History_ModerateActivity_Chart_Legend_PrimaryColor => new Contracts.Models.ColorKey(ComponentName, "History_ModerateActivity_Chart_Legend_PrimaryColor", System.Drawing.Color.FromArgb(0, 181, 81));
        /// <summary>
        /// Fast Activity Legend Indicator Color
        /// </summary>
        public static Contracts.Models.ColorKey History_FastActivity_Chart_Legend_PrimaryColor => new Contracts.Models.ColorKey(ComponentName, "History_FastActivity_Chart_Legend_PrimaryColor", System.Drawing.Color.FromArgb(22, 61, 35));
        /// <summary>
        /// Hearing Chart Legend Indicator Color
        /// </summary>
        public static Contracts.Models.ColorKey History_HearingActivity_Chart_Legend_PrimaryColor => new Contracts.Models.ColorKey(ComponentName, "History_HearingActivity_Chart_Legend_PrimaryColor", System.Drawing.Color.FromArgb(147, 147, 147));
        /// <summary>
        /// Social Chart Legend Indicator Color
        /// </summary>
        public static Contracts.Models.ColorKey History_SocialActivity_Chart_Legend_PrimaryColor => new Contracts.Models.ColorKey(ComponentName, "History_SocialActivity_Chart_Legend_PrimaryColor", System.Drawing.Color.FromArgb(0, 99, 46));

        /// <summary>
        /// History Button Group
        /// </summary>
        public static Contracts.Models.ColorKey History_GraphButtonGroup_BackgroundColor => new Contracts.Models.ColorKey(ComponentName, "History_GraphButtonGroup_BackgroundColor", System.Drawing.Color.FromArgb(193, 193, 193));
        /// <summary>
        /// History Control Colors
        /// </summary>
        public static Contracts.Models.ColorKey History_BaseChart_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "History_BaseChart_PrimaryTextColor", System.Drawing.Color.FromArgb(193, 193, 193));

        /// <summary>
        /// History Control Colors
        /// </summary>
        public static Contracts.Models.ColorKey History_GraphAxisColor => new Contracts.Models.ColorKey(ComponentName, "History_GraphAxisColor", System.Drawing.Color.FromArgb(216, 216, 216));

        // Daily Goals Colors
        //Daily Goals Tile Color
        /// <summary>
        /// Daily Goals Tiles Color
        /// </summary>
        public static Contracts.Models.ColorKey DailyGoals_Tile_BorderColor => new Contracts.Models.ColorKey(ComponentName, "DailyGoals_Tile_BorderColor", System.Drawing.Color.FromArgb(153, 153, 153));
        /// <summary>
        /// Daily Goals General Colors
        /// </summary>
        public static Contracts.Models.ColorKey DailyGoals_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "DailyGoals_Primary_Color", System.Drawing.Color.Black);

        /// <summary>
        /// Daily Goals General Colors
        /// </summary>
        public static Contracts.Models.ColorKey DailyGoals_ProgressBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "DailyGoals_ProgressBackgroundColor", System.Drawing.Color.FromArgb(128, 193, 193, 193));

        /// <summary>
        /// Daily Goals General Colors
        /// </summary>
        public static Contracts.Models.ColorKey DailyGoals_ThumbColor => new Contracts.Models.ColorKey(ComponentName, "DailyGoals_ThumbColor", System.Drawing.Color.FromArgb(193, 193, 193));
        /// <summary>
        /// Daily Goals Control Colors
        /// </summary>
        public static Contracts.Models.ColorKey DailyGoals_TargetSetting_ProgressBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "DailyGoals_TargetSetting_ProgressBackgroundColor", System.Drawing.Color.FromArgb(231, 231, 231));
        /// <summary>
        /// Daily Goals Control Colors
        /// </summary>
        public static Contracts.Models.ColorKey DailyGoals_PrimaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "DailyGoals_PrimaryBackgroundColor", System.Drawing.Color.FromArgb(0, 167, 60));
        /// <summary>
        /// Daily Goals Control Colors
        /// </summary>
        public static Contracts.Models.ColorKey DailyGoals_PrimaryBorderColor => new Contracts.Models.ColorKey(ComponentName, "DailyGoals_PrimaryBorderColor", System.Drawing.Color.FromArgb(153, 153, 153));
        /// <summary>
        /// Daily Goals Control Colors
        /// </summary>
        public static Contracts.Models.ColorKey DailyGoals_PickerBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "DailyGoals_PickerBackgroundColor", System.Drawing.Color.White);

        /// <summary>
        /// Daily Goals Control Colors
        /// </summary>
        public static Contracts.Models.ColorKey DailyGoals_ProgressPrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "DailyGoals_ProgressPrimaryTextColor", System.Drawing.Color.FromArgb(230, 255, 255, 255)); // Semi-transparent white

        /// <summary>
        /// Daily Goals Not Set Colors
        /// </summary>
        public static Contracts.Models.ColorKey DailyGoals_NotSet_PrimaryTextColor => new Contracts.Models.ColorKey(ComponentName, "DailyGoals_NotSet_PrimaryTextColor", System.Drawing.Color.FromArgb(193, 193, 193));

        /// <summary>
        /// Daily Goals Menu Tile Colors
        /// </summary>
        public static Contracts.Models.ColorKey DailyGoals_MenuTile_ProgressBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "DailyGoals_MenuTile_ProgressBackgroundColor", System.Drawing.Color.FromArgb(69, 74, 85));

        /// <summary>
        /// Error Background Color
        /// </summary>
        public static Contracts.Models.ColorKey Error_Background_Color => new Contracts.Models.ColorKey(ComponentName, "Error_Background_Color", System.Drawing.Color.White);

        //Buttons
        /// <summary>
        /// Alternative button color
        /// </summary>
        public static Contracts.Models.ColorKey Button_SecondaryBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "Button_SecondaryBackgroundColor", System.Drawing.Color.White);
        /// <summary>
        /// Alternative button text color.
        /// </summary>
        public static Contracts.Models.ColorKey Button_TextColor => new Contracts.Models.ColorKey(ComponentName, "Button_TextColor", System.Drawing.Color.Black);
        /// <summary>
        /// Alternative button boarder color.
        /// </summary>
        public static Contracts.Models.ColorKey Button_BorderColor => new Contracts.Models.ColorKey(ComponentName, "Button_BorderColor", System.Drawing.Color.Black);
        /// <summary>
        /// Pressed state of button.
        /// </summary>
        public static Contracts.Models.ColorKey Button_PressedBackgroundColor => new Contracts.Models.ColorKey(ComponentName, "Button_PressedBackgroundColor", System.Drawing.Color.FromArgb(111, 111, 111));

        //Custom Banners
        /// <summary>
        /// Custom banner background
        /// </summary>
        public static Contracts.Models.ColorKey CustomBanner_BackgroundColor => new Contracts.Models.ColorKey(ComponentName, "CustomBanner_BackgroundColor", System.Drawing.Color.FromArgb(202, 131, 0));
        /// <summary>
        /// Custom banner background
        /// </summary>
        public static Contracts.Models.ColorKey CustomBannerPurple_BackgroundColor => new Contracts.Models.ColorKey(ComponentName, "CustomBannerPurple_BackgroundColor", System.Drawing.Color.FromArgb(84, 102, 238));
        /// <summary>
        /// Custom banner text color
        /// </summary>
        public static Contracts.Models.ColorKey CustomBanner_TextColor => new Contracts.Models.ColorKey(ComponentName, "CustomBanner_TextColor", System.Drawing.Color.White);

        //Wellbeing Button Colors
        /// <summary>
        /// Wellbeing Button background
        /// </summary>
        public static Contracts.Models.ColorKey WellbeingButton_BackgroundColor => new Contracts.Models.ColorKey(ComponentName, "WellbeingButton_BackgroundColor", System.Drawing.Color.FromArgb(0, 181, 81));
        /// <summary>
        /// Wellbeing Button text color
        /// </summary>
        public static Contracts.Models.ColorKey WellbeingButton_TextColor => new Contracts.Models.ColorKey(ComponentName, "WellbeingButton_TextColor", System.Drawing.Color.White);

        //Switch Colors
        /// <summary>
        /// On/Off Switch turned on color
        /// </summary>
        public static Contracts.Models.ColorKey SwitchOn_Color => new Contracts.Models.ColorKey(ComponentName, "SwitchOn_Color", System.Drawing.Color.FromArgb(159, 222, 182));
        /// <summary>
        /// On/Off Switch thumb color
        /// </summary>
        public static Contracts.Models.ColorKey SwitchOn_ThumbColor => new Contracts.Models.ColorKey(ComponentName, "SwitchOn_ThumbColor", System.Drawing.Color.FromArgb(0, 167, 60));

        /// <summary>
        /// DataReadout_ProgressBarColor
        /// </summary>
        public static Contracts.Models.ColorKey DataReadout_ProgressBarColor => new Contracts.Models.ColorKey(ComponentName, "DataReadout_ProgressBarColor", System.Drawing.Color.FromArgb(0, 167, 60));
    }
}
